/*
 * Keeps one static pool of SQLite connections for the whole process, guarded by a single lock.
 * GetConnection fills the pool on first use, hands out the first idle connection and marks it
 * busy, and grows the pool in steps up to MaxPoolSize when all are busy. A connection returns to
 * the pool when the caller disposes it, which only clears its busy flag. A background thread
 * started with the first fill replaces connections idle longer than RefreshPoolConnectMinutes, at
 * most five per pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Infrastructure.Common.Config
{
    public class HostSqliteConnectPool
    {
        static List<HostSqliteConnection> pool = new List<HostSqliteConnection>();

        static Object lockObj = new Object();

        /// <summary>
        /// Refresh builds replacement connections from this, so it holds the string of the most
        /// recent fill, whatever string a later GetConnection passes.
        /// </summary>
        static string lastConnectionString;

        private static int startSize = 10;

        public static int StartPoolSize
        {
            set { startSize = value; }
            get { return startSize; }
        }

        private static int maxSize = 100;

        public static int MaxPoolSize
        {
            set { maxSize = value; }

            get { return maxSize; }
        }

        private static int increaseCount = 10;
       

        public static int IncreasePoolCount
        {
            set { increaseCount = value; }
            get { return increaseCount; }
        }

        /// <summary>
        /// Numbers each new connection; it wraps back to 1 on reaching 100000, so numbers repeat
        /// over a long run.
        /// </summary>
        private static int connectionPoolIndex = 1;

        private static int connectionPoolMaxIndex = 100000;

        private static System.Threading.Thread refreshThread;

        public static double refreshMinutes = 5;

        public static double RefreshPoolConnectMinutes
        {
            get
            {
                return refreshMinutes;
            }
            set
            {
                refreshMinutes = value;
            }
        }

        /// <summary>
        /// Fills the pool only when it is empty; a later call with another connection string does
        /// not rebuild it.
        /// </summary>
        public static void StartPool(string connectionString)
        {
            lock(lockObj)
            {
                if(pool.Count == 0)
                {
                    InitPool(startSize, connectionString);
                }
            }
        }

        static bool running = true;
        /// <summary>
        /// Clearing running ends the refresh loop after its current sleep, and every pooled
        /// connection is closed and removed, including ones still handed out.
        /// </summary>
        public static void StopPool()
        {
            lock (lockObj)
            {
                running = false;
                foreach(var item in pool.ToList())
                {
                    item.Kill();
                    pool.Remove(item);
                }
            }
        }

        /// <summary>
        /// An idle connection is returned whatever connectionString is passed; the argument only
        /// builds new connections. The result may already be open from an earlier use.
        /// </summary>
        public static IDbConnection GetConnection(string connectionString)
        {
            lock(lockObj)
            {
                if(pool.Count==0)
                {
                    InitPool(startSize, connectionString);
                }

                IDbConnection connection= GetFreeConnection();
                if(connection != null)
                {
                    return connection;
                }

                int increaseCount = GetCanIncreaseCount();

                if (increaseCount <= 0)
                {
                    throw new SystemException("sqlite pool full, can not get new connection.");
                }

                InitPool(increaseCount, connectionString);
                connection = GetFreeConnection();
                return connection;
            }
        }

        /// <summary>
        /// Caps growth at MaxPoolSize: with 95 connections, maximum 100 and step 10, 95 + 10 &gt;=
        /// 100 so it returns 5; at 100 it returns 0 and GetConnection throws.
        /// </summary>
        private static int GetCanIncreaseCount()
        {
            if (pool.Count >= maxSize)
            {
                return 0;
            }

            if(pool.Count + increaseCount >=maxSize )
            {
                return maxSize - pool.Count;
            }

            return increaseCount;
        }

        /// <summary>
        /// Starts the refresh thread only once per process, since refreshThread is never set back
        /// to null.
        /// </summary>
        private static void InitPool(int size, string connectionString)
        {
            running = true;
            if (refreshThread == null)
            {
                refreshThread = new System.Threading.Thread(RefreshProcess) { IsBackground = true };
                refreshThread.Start();
            }
            for (int i = 0; i < size; i++)
            {
                HostSqliteConnection connection = new HostSqliteConnection(connectionString);
                connection.connectionIndex = connectionPoolIndex;
                connectionPoolIndex++;
                if (connectionPoolIndex >= connectionPoolMaxIndex)
                {
                    connectionPoolIndex = 1;
                }
                pool.Add(connection);
                lastConnectionString = connectionString;
            }
        }

        private static IDbConnection GetFreeConnection()
        {
            if(pool==null)
            {
                pool = new List<HostSqliteConnection>();
            }

            HostSqliteConnection connection = pool.FirstOrDefault(x => x.InUse == false);
            if (connection != null)
            {
                connection.InUse = true;
            }
            return connection;
        }



        /// <summary>
        /// Runs on the background thread, one pass every 30 seconds; an exception is logged and the
        /// loop keeps going.
        /// </summary>
        public static void RefreshProcess()
        {
            while(running)
            {
                try
                {
                    RefreshPoolConnections();
                }
                catch(Exception ex)
                {
                    LogHelper.Error(ex);
                }
                System.Threading.Thread.Sleep(1000 * 30);
            }
        }

        public static void RefreshPoolConnections()
        {
            

            // The cutoff is computed before taking the lock; with the default of 5, only
            // connections released more than five minutes ago qualify.
            DateTime needDealTime = DateTime.Now.AddMinutes(RefreshPoolConnectMinutes * -1);

            lock (lockObj)
            {
                List<HostSqliteConnection> needKillList = pool.FindAll(x => ((x.InUse == false) && (x.LastReaseTime < needDealTime)));

                int needDealCount = needKillList.Count;
                // Replacing at most five per pass spreads reconnection work: with 12 stale
                // connections, five are replaced now and the rest on later passes.
                if(needDealCount > 5)
                {
                    needDealCount = 5;
                }

                int newCount = 0;
                for(int i=0;i < needDealCount;i++)
                {
                    HostSqliteConnection connection = needKillList[i];
                    if (connection.InUse == false)
                    {
                        connection.Kill();
                        pool.Remove(connection);
                        newCount++;
                    }
                }

                // Adds exactly as many new connections as were removed, keeping the pool size
                // unchanged.
                InitPool(newCount, lastConnectionString);
            }
        }


    }
}
