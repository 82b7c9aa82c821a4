/*
 * Keeps a process-wide, case-insensitive set of item codes that have an instruction link, used
 * only while the cloud menu is enabled. EnsureInitialized rebuilds the set only when the cloud
 * menu version has changed, while Refresh rebuilds it even for the same version. Both disable and
 * empty the index when the cloud menu is turned off. Readers take the same lock as the writer, and
 * the set is replaced as a whole rather than edited, so a lookup sees either the old index or the
 * new one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.Product.Service.Application;

namespace Ralvario.Quokka.Facade.Product
{
    /// <summary>
    /// Cloud-pushed menu only: caches which item codes match a row in InstructionLink.
    /// </summary>
    public static class MenuItemInstructionLinkIndexCache
    {
        /// <summary>
        /// Guards menuVersion, cloudMenuEnabled and the set reference together, so the three always
        /// change as one unit.
        /// </summary>
        private static readonly object SyncRoot = new object();
        private static string menuVersion;
        private static bool cloudMenuEnabled;
        private static HashSet<string> itemCodesWithInstructionLink = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static bool ShouldUseIndex()
        {
            lock (SyncRoot)
            {
                return cloudMenuEnabled;
            }
        }

        public static bool HasInstructionLink(string itemCode)
        {
            if (string.IsNullOrWhiteSpace(itemCode))
            {
                return false;
            }

            lock (SyncRoot)
            {
                // While the index is disabled it answers false for every code, so false alone does
                // not show that an item has no link; ShouldUseIndex tells the two cases apart.
                if (!cloudMenuEnabled)
                {
                    return false;
                }

                return itemCodesWithInstructionLink.Contains(itemCode);
            }
        }

        public static void EnsureInitialized()
        {
            ReloadInternal(false);
        }

        public static void Refresh()
        {
            ReloadInternal(true);
        }

        private static void ReloadInternal(bool forceRefresh)
        {
            try
            {
                // Before the kernel exists, or if either service resolves to null, the method
                // returns and the previous state stays as it was.
                if (StaticUtility.Kernel == null)
                {
                    return;
                }

                var cloudMenuRepository = StaticUtility.Kernel.Get<ICloudMenuSyncRepository>();
                var instructionLinkService = StaticUtility.Kernel.Get<IInstructionLinkService>();
                if (cloudMenuRepository == null || instructionLinkService == null)
                {
                    return;
                }

                if (!cloudMenuRepository.EnableCloudMenu())
                {
                    lock (SyncRoot)
                    {
                        ClearLocked();
                    }
                    return;
                }

                var menu = cloudMenuRepository.GetMenu();
                var version = menu?.CurrentVersion;
                // A blank version leaves the current index untouched rather than clearing it.
                if (string.IsNullOrWhiteSpace(version))
                {
                    return;
                }

                lock (SyncRoot)
                {
                    // Fast path: an unforced call for a version that is already loaded runs no
                    // query.
                    if (!forceRefresh
                        && cloudMenuEnabled
                        && string.Equals(menuVersion, version, StringComparison.Ordinal))
                    {
                        return;
                    }
                }

                // The query runs outside the lock so lookups are not blocked while it runs; blank
                // codes are dropped.
                var codes = instructionLinkService.ListDistinctItemCodesWithInstructionLinks()
                    .Where(code => !string.IsNullOrWhiteSpace(code))
                    .ToList();

                var index = new HashSet<string>(codes, StringComparer.OrdinalIgnoreCase);
                lock (SyncRoot)
                {
                    // Checked again because another thread may have installed this version while
                    // the query ran.
                    if (!forceRefresh
                        && cloudMenuEnabled
                        && string.Equals(menuVersion, version, StringComparison.Ordinal))
                    {
                        return;
                    }

                    cloudMenuEnabled = true;
                    menuVersion = version;
                    itemCodesWithInstructionLink = index;
                }

                var message = $"MenuItemInstructionLinkIndex ready: version={version}, itemCount={index.Count}, force={forceRefresh}";
                LogHelper.Info(message);
                Trace.WriteLine(message);
            }
            catch (Exception ex)
            {
                // A failure is logged and the last installed index stays in place.
                LogHelper.Error(ex);
                Trace.WriteLine("MenuItemInstructionLinkIndex failed: " + ex.Message);
            }
        }

        private static void ClearLocked()
        {
            cloudMenuEnabled = false;
            menuVersion = null;
            itemCodesWithInstructionLink =
                new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
