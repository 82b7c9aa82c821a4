/*
 * Splits text into printer lines of a given width, shortening each line by half its count of CJK
 * characters and preferring to break after the last space. IsChinese accepts the basic CJK block
 * up to U+9FA5 and Extension A, and GetChineseCharacterCount feeds that count into the splitter.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Common.Utils;

public class StringExtUtils
{
  public static bool IsNullOrEmpty(String value)
  {
    if (value == null || value.Length == 0)
      return true;

    return false;
  }


  // Returns true if c is a CJK character.
  public static bool IsChinese(Char c)
  {
    Int32 code;

    code = c;

    // CJK Unified Ideographs
    if (0x4E00 <= code && code <= 0x9FA5)
    {
      return true;
    }

    // CJK Unified Ideographs Extension A
    if (0x3400 <= code && code <= 0x4DBF)
    {
      return true;
    }

    return false;
  }

  // Returns amount of CJK characters.
  public static int GetChineseCharacterCount(String inputString)
  {
    int count = 0;
    Char[] charArray = inputString.ToCharArray();
    foreach (Char c in charArray)
    {
      if (IsChinese(c))
      {
        count++;
      }
    }

    return count;
  }

  public static List<string> matchPrinterPaperLength(String inputString, int printerPaperLength)
  {
    try
    {
      var tempString = inputString;
      var resultList = new List<string>();
      while (tempString.Length > 0)
      {
        int per_line_length = printerPaperLength;
        if (per_line_length >= tempString.Length)
        {
          per_line_length = tempString.Length;
        }

        String currentLineString = tempString.Substring(0, per_line_length);
        int chineseCount = GetChineseCharacterCount(currentLineString);
        if (chineseCount > 0)
        {
          // Half the CJK count, rounded down, is taken off the line; e.g. width 10 with 4 CJK
          // characters in the first 10 gives an 8-character line.
          per_line_length = per_line_length - chineseCount / 2;
        }

        currentLineString = tempString.Substring(0, per_line_length);

        //next
        if (tempString.Length > per_line_length)
        {
          //Chinese/English combination, keep it together
          if (tempString[per_line_length - 1] != ' ' && tempString[per_line_length] != ' ')
          {
            //find current linestring 'empty'
            int lastIndex = 0;
            // When the cut falls between two non-space characters, this scans back to index 1 for
            // the last space and ends the line just after it, keeping the space; with none found
            // the word is split at the cut.
            for (int i = per_line_length - 1; i > 0; i--)
            {
              if (tempString[i] == ' ')
              {
                lastIndex = i;
                break;
              }
            }

            if (lastIndex != 0)
            {
              per_line_length = lastIndex + 1;
              currentLineString = tempString.Substring(0, per_line_length);
            }

            resultList.Add(currentLineString);
            tempString = tempString.Substring(per_line_length);
            continue;
          }
        }

        resultList.Add(currentLineString);
        if (tempString.Length == per_line_length)
        {
          tempString = "";
        }
        else
        {
          tempString = tempString.Substring(per_line_length);
        }
      }

      return resultList;
    }
    catch (Exception)
    {
      // Any exception, e.g. a null input or a width of 0 or less, returns the whole input as one
      // line.
      return new List<String> { inputString };
    }
  }
}
