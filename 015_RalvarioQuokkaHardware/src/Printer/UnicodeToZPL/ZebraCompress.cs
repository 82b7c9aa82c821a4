/*
 * Run-length encodes a string: each run of one repeated character becomes a count code followed by
 * that character. The first pass collects runs as character and count. The second pass writes each
 * run, breaking long runs into chunks that each get a count code. The count codes are the names of
 * CompressCode members; single characters are written without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralvario.Quokka.Hardware.Printer.UnicodeToZPL
{
    internal class ZebraCompress
    {
        /// <summary>
        /// 压缩二维码内容
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string ZebraCompressCode(string code)
        {
            List<CompressCodeInfo> result = new List<CompressCodeInfo>();
            // '.' only seeds the comparison. If the input starts with '.', codeCount is still 0,
            // so no empty run is recorded. Empty input yields an empty string.
            char lastCodeKey = '.';
            int codeCount = 0;

            for (int i = 0; i < code.Length; i++)
            {
                char c = code[i];
                if (c != lastCodeKey)
                {
                    // A change of character closes the previous run. For "FFF00" the runs are F×3
                    // and then 0×2.
                    if (codeCount > 0)
                    {
                        result.Add(new CompressCodeInfo(lastCodeKey.ToString(), codeCount));
                    }

                    codeCount = 0;
                    lastCodeKey = c;
                }
                codeCount++;
                // The last character closes the final run, since no later change would close it.
                if (i == code.Length - 1 && codeCount > 0)
                {
                    result.Add(new CompressCodeInfo(lastCodeKey.ToString(), codeCount));
                }
            }

            StringBuilder bulder = new StringBuilder();

            for (int j = 0; j < result.Count; j++)
            {
                CompressCodeInfo item = result[j];

                if (item.Count == 0)
                {
                    continue;
                }

                // A run of one is written as the bare character, with no count code.
                if (item.Count == 1)
                {
                    bulder.Append(item.Code);
                    continue;
                }

                // Runs of 2 to 20 use a single code: the count cast to CompressCode.
                if (item.Count <= 20)
                {
                    bulder.AppendFormat("{0}{1}", ((CompressCode)item.Count).ToString(), item.Code);
                    continue;
                }

                // Longer runs take the largest step from 400 down to 20, then end with the
                // remainder cast to CompressCode. Trace 437: z for 400, then g for 20, then the
                // code for 17. A run of 40 gives only h, and the loop stops once k reaches the
                // count.
                for (int k = 0; ; )
                {
                    if (item.Count - k <= 0)
                    {
                        break;
                    }
                    // Here a remainder of 1 is still cast to CompressCode: a run of 21 gives g and
                    // then the code for 1, not a bare character.
                    if (item.Count - k < 20)
                    {
                        bulder.AppendFormat("{0}{1}", ((CompressCode)(item.Count - k)).ToString(), item.Code);
                        break;
                    }
                    else if (item.Count - k >= 400)
                    {
                        k += 400;
                        bulder.AppendFormat("{0}{1}", CompressCode.z.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 380)
                    {
                        k += 380;
                        bulder.AppendFormat("{0}{1}", CompressCode.y.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 360)
                    {
                        k += 360;
                        bulder.AppendFormat("{0}{1}", CompressCode.x.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 340)
                    {
                        k += 340;
                        bulder.AppendFormat("{0}{1}", CompressCode.w.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 320)
                    {
                        k += 320;
                        bulder.AppendFormat("{0}{1}", CompressCode.v.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 300)
                    {
                        k += 300;
                        bulder.AppendFormat("{0}{1}", CompressCode.u.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 280)
                    {
                        k += 280;
                        bulder.AppendFormat("{0}{1}", CompressCode.t.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 260)
                    {
                        k += 260;
                        bulder.AppendFormat("{0}{1}", CompressCode.s.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 240)
                    {
                        k += 240;
                        bulder.AppendFormat("{0}{1}", CompressCode.r.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 220)
                    {
                        k += 220;
                        bulder.AppendFormat("{0}{1}", CompressCode.q.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 200)
                    {
                        k += 200;
                        bulder.AppendFormat("{0}{1}", CompressCode.p.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 180)
                    {
                        k += 180;
                        bulder.AppendFormat("{0}{1}", CompressCode.o.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 160)
                    {
                        k += 160;
                        bulder.AppendFormat("{0}{1}", CompressCode.n.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 140)
                    {
                        k += 140;
                        bulder.AppendFormat("{0}{1}", CompressCode.m.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 120)
                    {
                        k += 120;
                        bulder.AppendFormat("{0}{1}", CompressCode.l.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 100)
                    {
                        k += 100;
                        bulder.AppendFormat("{0}{1}", CompressCode.k.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 80)
                    {
                        k += 80;
                        bulder.AppendFormat("{0}{1}", CompressCode.j.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 60)
                    {
                        k += 60;
                        bulder.AppendFormat("{0}{1}", CompressCode.i.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 40)
                    {
                        k += 40;
                        bulder.AppendFormat("{0}{1}", CompressCode.h.ToString(), item.Code);
                        continue;
                    }
                    else if (item.Count - k >= 20)
                    {
                        k += 20;
                        bulder.AppendFormat("{0}{1}", CompressCode.g.ToString(), item.Code);
                        continue;
                    }
                }
            }
            return bulder.ToString();
        }
    }
}
