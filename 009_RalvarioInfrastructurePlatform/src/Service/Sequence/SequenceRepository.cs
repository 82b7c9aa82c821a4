/*
 * Hands out increasing numbers for each pair of sequence id and item code, backed by the
 * SequenceID table. GetSequenceID reserves a block by moving the row's NowNumber forward by the
 * step in its own transaction, and the returned Sequence then yields the block's ids one at a
 * time. Steps above 1 keep that Sequence in the memory cache and load a fresh block once it runs
 * dry. Steps of 1 or less go to the table on each call.
 */
using Dapper;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Infrastructure.Platform.Service.Sequence
{
    public class SequenceRepository : BaseRepository<Sequence>, ISequenceRepository
    {
        [Ninject.Inject]
        public IMemoryCacheManager MemoryCacheManager { set; get; }

        public override string[] ListColumns()
        {
            return new string[] { "SequenceId", "ItemCode", "NowNumber" };
        }

        public override bool IsTracking()
        {
            return false;
        }

        private static object _lockObj = new object();
        public long GetNextSequence(string sequenceId, string itemCode, int increaseStep = 1)
        {

            List<string> keyParams = new List<string>();
            keyParams.Add(sequenceId);
            if (!string.IsNullOrWhiteSpace(itemCode))
                keyParams.Add(itemCode);

            Sequence sequence = null;
            //不缓存,直接查
            if (increaseStep <= 1)
            {
                // A step of 1 reserves and returns exactly one id. A step of 0 or less reserves
                // nothing, so GetNextId returns 0, and that 0 is returned instead of raising the
                // Sequence Error.
                sequence = GetSequenceID(sequenceId, itemCode, increaseStep);
                return sequence.GetNextId();
            }
            //拿到缓存的步长
            int tryNum = 2;
            long result = 0;
            // There are two attempts because the first may find the cached block exhausted and
            // evict it; with step 5, a used-up block 101–105 is removed and the retry reserves
            // 106–110, returning 106.
            while (tryNum > 0)
            {
                tryNum--;
                CacheKey cacheKey = new CacheKey("SEQUENCE_CACHE_KEY" + itemCode + sequenceId, 10000, keyParams, true);
                sequence = MemoryCacheManager.Get(cacheKey, () => GetSequenceID(sequenceId, itemCode, increaseStep));
                if (sequence != null)
                {
                    result = sequence.GetNextId();
                    if (result <= 0)
                    {
                        sequence = null;
                        MemoryCacheManager.RemoveAsync(cacheKey).Wait();
                    }
                }


                if (result > 0)
                    break;
            }
            if (result == 0)
                throw new Exception("Sequence Error.");
            return result;
        }

        public string GetNextStringSequence(string sequenceId, string prefixItemCode, int serialLength = 6, int increaseStep = 5)
        {
            long nextNumber = GetNextSequence(sequenceId, prefixItemCode, increaseStep);

            // PadLeft only pads and never truncates: prefix 24, number 37 and length 6 give
            // 24000037. The prefix also serves as the item code, so each prefix counts from its
            // own row.
            return prefixItemCode + nextNumber.ToString().PadLeft(serialLength, '0');
        }



        public string GetNextYearSequence(Common.Config.DeployTypeEnum deployType,string sequenceId, int serialLength = 6, int increaseStep = 1)
        {
            string yearCode  ="";
            // The default step of 1 takes the uncached path. AllOnline uses the two-digit year
            // thirty years ahead, which gives it item codes separate from the other deploy types
            // in the same year.
            yearCode = DateUtils.NowTime.ToString("yy");
            if (deployType == DeployTypeEnum.AllOnline)
                yearCode = DateUtils.NowTime.AddYears(30).ToString("yy");
            return GetNextStringSequence(sequenceId, yearCode, serialLength, increaseStep);
        }

        public string GetNextDateSequence(Common.Config.DeployTypeEnum deployType, string sequenceId, int serialLength = 6, int increaseStep = 1)
        {
            string datePrefix = "";
            // Each day's yyMMdd prefix is a new item code, so numbering restarts at 000001 daily.
            datePrefix = DateUtils.NowTime.ToString("yyMMdd");
            if (deployType == DeployTypeEnum.AllOnline)
                datePrefix = DateUtils.NowTime.AddYears(30).ToString("yyMMdd");
            return GetNextStringSequence(sequenceId, datePrefix, serialLength, increaseStep);
        }

        public long GetNextLongSequence(Common.Config.DeployTypeEnum deployType, string sequenceId, string itemCode, int increaseStep = 1)
        {
            long sequence = GetNextSequence(sequenceId, itemCode, increaseStep);
            if (deployType == DeployTypeEnum.AllOnline)
            {
                // For example, sequence 42 becomes 300000042.
                return sequence + 300000000;
            }
            return sequence;
        }


        private Sequence GetSequenceID(string sequenceID, string itemCode, int increaseStep)
        {
            // The static lock serializes block reservation for every sequence within this process.
            // The RequiresNew unit of work keeps the reservation apart from any transaction the
            // caller holds.
            lock (_lockObj)
            {
                try
                {
                    using (UnitOfWork work = new UnitOfWork(System.Transactions.TransactionScopeOption.RequiresNew))
                    {
                        Sequence sequence = null;
                        string cmdText = "";
                        using (var conn = GetDbConnection())
                        {
                            sequence = GetById(itemCode,sequenceID);
                            if (sequence == null)
                            {
                                sequence = new Sequence() { SequenceId = sequenceID, ItemCode = itemCode, NowNumber = 0 };

                                if (increaseStep > 0)
                                {
                                    // A new row is inserted already holding the step, and
                                    // NowNumber is then reset to 0 in memory, so the first block
                                    // runs from 1 to increaseStep.
                                    sequence.NowNumber += increaseStep;
                                    if (!Add(sequence))
                                    {
                                        throw new Exception("Add SequenceID Fail.");
                                    }
                                    sequence.NowNumber = 0;
                                }
                            }
                            else
                            {
                                if (increaseStep > 0)
                                {
                                    // This is an optimistic update that matches only while
                                    // NowNumber still equals the value just read. The entity keeps
                                    // that old value, so reading 100 with step 5 leaves 105 in the
                                    // table and the block 101–105.
                                    cmdText = "Update " + GetTableName() + " set NowNumber = NowNumber + @IncreaseStep where SequenceID=@SequenceID AND ItemCode=@ItemCode AND NowNumber=@NowNumber " + GetMerSqlCon();
                                    int update = conn.Execute(cmdText, new { SequenceID = sequenceID, ItemCode = itemCode, IncreaseStep = increaseStep, NowNumber = sequence.NowNumber });
                                    // Zero rows updated means another writer moved NowNumber
                                    // first. The exception is logged below and the method returns
                                    // null.
                                    if (update == 0)
                                    {
                                        throw new Exception("SequenceID Confict ");
                                    }
                                }
                            }
                        }


                        work.Complete();
                        // CacheStep equals the step that was reserved, so GetNextId hands out
                        // exactly that many ids.
                        sequence.CurrentSetp = 0;
                        sequence.CacheStep = increaseStep;
                        return sequence;
                    }



                }
                catch (Exception err)
                {
                    Common.Helper.LogHelper.Error(err);
                    return null;
                }
            }
        }
    }
}
