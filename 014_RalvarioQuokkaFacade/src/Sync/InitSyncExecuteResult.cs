/*
 * Holds the outcome of one init-sync attempt, built through the Ok, AlreadyInitialized and Fail
 * factories, and renders it as one of three JSON shapes for the caller's result variable.
 */
using Newtonsoft.Json;

namespace Ralvario.Quokka.Facade.Sync
{
    /// <summary>
    /// One-shot init-sync result for CloudApi / MethodNameParser.
    /// </summary>
    public class InitSyncExecuteResult
    {
        public bool Success { get; set; }

        public bool Skipped { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// True when the repository was already initialized before this call.
        /// </summary>
        public bool WasAlreadyInitialized { get; set; }

        public string ErrorCode { get; set; }

        public object Diagnostics { get; set; }

        /// <summary>
        /// Serialize for MI <c>CheckSyncResult</c> hold variable.
        /// </summary>
        public string ToResultJson()
        {
            // Skipped is tested before Success because AlreadyInitialized sets both true; the skip
            // shape reports reason ALREADY_INITIALIZED and never includes success or errorCode.
            if (Skipped)
            {
                return JsonConvert.SerializeObject(new
                {
                    skipped = true,
                    force = Force,
                    reason = "ALREADY_INITIALIZED",
                    diagnostics = Diagnostics
                });
            }

            // Failure JSON carries only success, force and errorCode; diagnostics are omitted, and
            // results from Fail always report force false.
            if (!Success)
            {
                return JsonConvert.SerializeObject(new
                {
                    success = false,
                    force = Force,
                    errorCode = ErrorCode
                });
            }

            // The success shape has no success key; callers tell it apart by skipped=false, and
            // wasAlreadyInitialized says whether the repository was initialized before a forced
            // run.
            return JsonConvert.SerializeObject(new
            {
                skipped = false,
                force = Force,
                wasAlreadyInitialized = WasAlreadyInitialized,
                diagnostics = Diagnostics
            });
        }

        public static InitSyncExecuteResult Ok(object diagnostics, bool force = false, bool wasAlreadyInitialized = false)
        {
            return new InitSyncExecuteResult
            {
                Success = true,
                Force = force,
                WasAlreadyInitialized = wasAlreadyInitialized,
                Diagnostics = diagnostics
            };
        }

        /// <summary>
        /// Force is fixed to false because only a non-forced call reaches the skip path.
        /// </summary>
        public static InitSyncExecuteResult AlreadyInitialized(object diagnostics)
        {
            return new InitSyncExecuteResult
            {
                Success = true,
                Skipped = true,
                Force = false,
                Diagnostics = diagnostics
            };
        }

        public static InitSyncExecuteResult Fail(string code)
        {
            return new InitSyncExecuteResult
            {
                Success = false,
                ErrorCode = code
            };
        }
    }
}
