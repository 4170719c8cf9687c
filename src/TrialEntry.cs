/*
 * Keeps a per-model list of trial entries in one registry string value, each found by its tier and
 * issue date, and tracks how many whole days each entry has been in use. Register and RecordUsage
 * run a load, change and save cycle inside a named system mutex, waiting at most five seconds for
 * it, while the read-only queries load without locking. LoadEntries reads the value and
 * ParseEntries and TryParseEntry turn it into objects, and SaveEntries goes back the other way
 * through SerializeEntries. Failures inside loading, saving and the locked sections are logged
 * rather than rethrown, while an invalid model name throws ArgumentException before any work
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Win32;
using RalroRa;

/// <summary>
/// One stored trial record; instances come only from Register and TryParseEntry, because the
/// constructor is private.
/// </summary>
internal class TrialEntry {

    [MethodImpl(MethodImplOptions.NoInlining)]
    private TrialEntry(string modelName, int tier, DateTime issueDate) {
        // Properties are set before the checks, but a failed check throws, so the half-built
        // object is never handed out.
        ModelName = modelName;
        Tier = tier;
        IssueDateUtc = issueDate;

        if (!LicenseConfiguration.IsModelValid(modelName))
            throw CreateArgumentError(Combine(Module1.bd<string>(-2026915564), modelName));

        // Tier must lie in 15..45 inclusive: 15 and 45 pass, 14 and 46 throw.
        if (tier > 45)
            throw CreateArgumentError(Module1.az<string>(-251978275));

        if (tier < 15)
            throw CreateArgumentError(Module1.az<string>(-251978275));

        // An issue date earlier than the current UTC time is rejected; this check also runs for
        // every entry rebuilt in TryParseEntry.
        if (issueDate < DateTime.UtcNow)
            throw CreateArgumentError(Module1.bb<string>(829904277));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Register(string modelName, int tier, DateTime issueDate) {

        if (!LicenseConfiguration.IsModelValid(modelName)) {
            throw CreateArgumentError(Combine(Module1.ba<string>(1293395623), modelName));
        }

        // The lock name is the model name placed between two fixed pieces, so different models get
        // different system-wide mutexes.
        var lockName = JoinThree(Module1.bd<string>(1718693273), modelName, Module1.az<string>(830224143));
        using (var mutexContract = CreateMutex(false, lockName)) {

            // On timeout nothing is read or written and the failure is only logged, so the caller
            // cannot tell whether the entry was stored.
            if (WaitForMutex(mutexContract, TimeSpan.FromSeconds(5), false)) {
            // succeeded
                try {
                    // The load happens inside the lock, so a concurrent holder of the same mutex
                    // cannot save between this read and the save below.
                    var contractLicenses = LoadEntries(modelName);
                    // add license in model
                    if (!contractLicenses.Exists(m1 => tier.Equals(m1.Tier) && issueDate == m1.IssueDateUtc)) {
                        // A new entry starts with StartedUtc and LastCheckUtc at the current UTC
                        // time and zero used days; a constructor failure such as an out-of-range
                        // tier lands in the catch below instead of reaching the caller.
                        contractLicenses.Add(new TrialEntry(modelName, tier, issueDate));
                        SaveEntries(modelName, contractLicenses);
                    } else {
                        RalroRa.DebugLogger.Debug(Combine(Module1.bd<string>(-22241712), modelName));
                    }
                } catch (Exception ex) {
                    RalroRa.DebugLogger.Error(Combine(Module1.bd<string>(2064897271), modelName), ex);
                } finally {
                    // The release sits in finally and only on the acquired branch, because
                    // releasing a mutex that this thread does not own would throw.
                    ReleaseLock(mutexContract);
                }
            } else {
                // adquire mutex failed
                RalroRa.DebugLogger.Error(Combine(Module1.bb<string>(1048628473), modelName));
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void RecordUsage(string modelName, int tier, DateTime issueDate) {
        // model is not valid
        if (!LicenseConfiguration.IsModelValid(modelName)) {
            throw CreateArgumentError(Combine(Module1.bc<string>(-66272950), modelName));
        }

        // begin adquire mutex
        var lockName = JoinThree(Module1.bd<string>(1718693273), modelName, Module1.ba<string>(-915053011));
        using (var mutexContract = CreateMutex(false, lockName)) {

            if (WaitForMutex(mutexContract, TimeSpan.FromSeconds(5), false)) {
            // succeeded
                bool cambios = false;
                try {
                    RalroRa.DebugLogger.Debug(Module1.bc<string>(274375093));

                    // The list is read inside the mutex for the same reason as in Register, so the
                    // read and the write-back stay paired.
                    var contractLicenses = LoadEntries(modelName); // read licenses
                    foreach (var license in contractLicenses) // find license
                    {
                        if (tier.Equals(license.Tier) && issueDate.Equals(license.IssueDateUtc)) // if tier and date match
                        {
                            // An entry whose LastCheckUtc is DateTime.MinValue is never advanced
                            // here.
                            if (license.LastCheckUtc != DateTime.MinValue) {
                                // calc days lapsed
                                var daysLapsed = DateTime.UtcNow - license.LastCheckUtc;
                                // Only whole days count and the leftover fraction is dropped when
                                // the reference moves to now: last check 2.7 days ago adds 2 days
                                // and restarts from now, so the 0.7 is not carried forward.
                                if (daysLapsed.Days > 0) {
                                    // set new active days
                                    license.UsedDays += daysLapsed.Days;

                                    // set new reference date
                                    license.LastCheckUtc = DateTime.UtcNow;

                                    // debug info
                                    RalroRa.DebugLogger.Debug(JoinLines(new string[] {
                                        Module1.az<string>(2018680655),
                                        daysLapsed.Days.ToString(),
                                        Module1.ba<string>(-1254583252),
                                        license.UsedDays.ToString(),
                                        Module1.az<string>(796381767)
                                    }));

                                    // flag dirty for save
                                    cambios = true;
                                }
                            }

                            // Only the first matching entry is updated, even if the stored list
                            // holds duplicates.
                            break; // break foreach
                        }
                    }
                // save all licenses of model

                    if (cambios) {
                        // Nothing is written back when no days were added, so repeated checks
                        // within one day leave the registry unchanged.
                        SaveEntries(modelName, contractLicenses);
                    }
                } catch (Exception ex) {
                    RalroRa.DebugLogger.Error(Combine(Module1.bc<string>(-975441747), modelName), ex);
                } finally {
                    ReleaseLock(mutexContract);
                }
            } else {
                // adquire mutex failed
                RalroRa.DebugLogger.Error(Combine(Module1.ba<string>(1872082864), modelName));
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetRemainingDays(string modelName, int tier, DateTime issueDate) {
        int available;

        if (!LicenseConfiguration.IsModelValid(modelName)) {
            throw CreateArgumentError(Combine(Module1.az<string>(812069893), modelName));
        }

        var contractLicenses = LoadEntries(modelName);

        foreach (var license in contractLicenses) {
        // verify license for 'date' value
            if (tier.Equals(license.Tier) && System.DateTime.Compare(issueDate, license.IssueDateUtc) == 0) // if tier and date match
            {
                // Two limits are computed and the smaller wins. Example: Tier 30, started 10.5
                // days ago and 10 used days gives end minus now of 19.5 days, so Days is 19 and
                // lefts is 20, while total is 30 - 10 = 20, giving 20.
                var end = license.StartedUtc.AddDays(license.Tier);
                var daysLeft = end - DateTime.UtcNow;
                // TimeSpan.Days truncates toward zero, so an end 0.5 days past still yields 1, 1.5
                // days past yields 0, and later ends give negative results.
                var lefts = daysLeft.Days + 1;
                var total = license.Tier - license.UsedDays;

                available = MinOf(lefts, total);
                return available;
            }
        }
        // No matching entry yields 0, the same value as a trial with no days left.
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool TryGetStartDate(string modelName, int tier, DateTime issueDate, out DateTime startDate) {
        if (!LicenseConfiguration.IsModelValid(modelName)) {
            throw CreateArgumentError(Combine(Module1.bb<string>(-1213355524), modelName));
        }

        // Assigned before the loop so the out value is DateTime.MinValue whenever no match is
        // found.
        startDate = DateTime.MinValue;
        var contractLicenses = LoadEntries(modelName);

        foreach (var license in contractLicenses) {
            // verify license for 'date' value
            if (tier.Equals(license.Tier) && System.DateTime.Compare(issueDate, license.IssueDateUtc) == 0) // if tier and date match
            {
            // licencia local / local license match

                RalroRa.DebugLogger.Debug(JoinLines(new string[] {
                    Module1.ba<string>(992157234),
                    modelName,
                    Module1.bd<string>(-839305036),
                    tier.ToString(),
                    Module1.ba<string>(945171490),
                    issueDate.ToString(Module1.ba<string>(-214435798))
                }));

                startDate = license.StartedUtc;
                return true;
            }
        }

        RalroRa.DebugLogger.Debug(JoinLines(new string[] {
            Module1.az<string>(1740851198),
            modelName,
            Module1.bb<string>(536609180),
            tier.ToString(),
            Module1.bb<string>(1814163159),
            issueDate.ToString(Module1.bd<string>(-636150575))
        }));

        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int CountEntries(string modelName) {
        int count = 0;

        if (!LicenseConfiguration.IsModelValid(modelName))
            throw CreateArgumentError(Combine(Module1.az<string>(812069893), modelName));

        // Counts only the records that parsed; unreadable or rejected records are not included.
        count = LoadEntries(modelName).Count();
        RalroRa.DebugLogger.Debug(JoinThree(count.ToString(), Module1.bd<string>(565340946), modelName));

        return count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool HasEntry(string modelName, int tier, DateTime issueDate) {
        if (!LicenseConfiguration.IsModelValid(modelName)) {
            throw CreateArgumentError(Combine(Module1.ba<string>(1293395623), modelName));
        }

        // Read without the mutex, so the result reflects whatever was last saved.
        var contractLicenses = LoadEntries(modelName);
        foreach (var license in contractLicenses) {
            // verify license for 'date' value
            if (tier.Equals(license.Tier) && System.DateTime.Compare(issueDate, license.IssueDateUtc) == 0) // if tier and date match
            {
            // licencia local / local license match
                RalroRa.DebugLogger.Debug(JoinLines(new string[] {
                    Module1.ba<string>(992157234),
                    modelName,
                    Module1.az<string>(970320613),
                    tier.ToString(),
                    Module1.ba<string>(945171490),
                    issueDate.ToString(Module1.az<string>(1824224076))
                }));
                return true;
            }
        }

        RalroRa.DebugLogger.Debug(JoinLines(new string[] {
            Module1.ba<string>(697439264),
            modelName,
            Module1.az<string>(970320613),
            tier.ToString(),
            Module1.bc<string>(-271141683),
            issueDate.ToString(Module1.bc<string>(-1753721147))
        }));

        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static List<TrialEntry> LoadEntries(string modelName) {
        if (!LicenseConfiguration.IsModelValid(modelName)) {
            throw CreateArgumentError(Combine(Module1.bb<string>(-1213355524), modelName));
        }

        List<TrialEntry> retorno = new List<TrialEntry>();

        try {
            // A missing value comes back as null and parses to an empty list; a stored value that
            // is not a string fails the cast and is caught below, also giving an empty list.
            retorno = ParseEntries((string)LicenseUtils.GetRegistryValue(Module1.bc<string>(-1084230330), Combine(Module1.bd<string>(-499050035), modelName), null));
        } catch (Exception ex) {
            RalroRa.DebugLogger.Error(Combine(Module1.bd<string>(-1871968033), modelName), ex);
        }

        // On any failure the caller gets an empty list, which Register would then save over the
        // stored value.
        return retorno;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SaveEntries(string modelName, List<TrialEntry> entries) {
        if (!LicenseConfiguration.IsModelValid(modelName)) {
            throw CreateArgumentError(Combine(Module1.bc<string>(-66272950), modelName));
        }

        try {
            // if no license then create a new empty colection
            if (entries == null) {
                // A null list is saved as an empty string, which LoadEntries reads back as no
                // entries.
                entries = new List<TrialEntry>();
            }

            // recover source
            string source = SerializeEntries(entries);

            // save
            WriteRegistryValue(Module1.ba<string>(69652139),
                Combine(Module1.bc<string>(1023483345), modelName),
                source, // values to save
                RegistryValueKind.String); // value kind

            // Called only after the write succeeds; if the write throws, this step is skipped and
            // the error is only logged.
            RalroRa.RegistryIntegrity.afs();
        } catch (Exception ex) {
            RalroRa.DebugLogger.Error(Combine(Module1.bd<string>(1956105935), modelName), ex);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string SerializeEntries(List<TrialEntry> entries) {
        string retorno = "";
        if (entries == null) {
            return retorno;
        }

        foreach (TrialEntry license in entries) {
            // Records are concatenated in list order; each record carries six fields in this
            // order, matching the indexes TryParseEntry reads.
            retorno = Combine(
                retorno,
                FormatText(Module1.bb<string>(377533148), new object[] {
                    license.ModelName,
                    license.Tier,
                    license.IssueDateUtc.ToString(Module1.ba<string>(1953250846), GetInvariantCulture()),
                    license.StartedUtc.ToString(Module1.bd<string>(-1992657363), GetInvariantCulture()),
                    license.LastCheckUtc.ToString(Module1.bb<string>(1277286899), GetInvariantCulture()),
                    license.UsedDays,
                }));
        }
        return retorno;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static List<TrialEntry> ParseEntries(string source) {
        List<TrialEntry> retorno = new List<TrialEntry>();

        if (IsBlank(source)) {
            return retorno;
        }

        // Empty pieces are removed, so separators at the start or end, or doubled, produce no
        // records.
        string[] licencias_aux = SplitText(source, new string[] {Module1.az<string>(-1156371136)}, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < licencias_aux.Length; i++) {
            // A record that fails to parse is skipped and the rest are still returned.
            if (!TryParseEntry(licencias_aux[i], out TrialEntry licencia)) {
                continue;
            }

            retorno.Add(licencia);
        }

        return retorno;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool TryParseEntry(string source, out TrialEntry entry) {
        entry = null;
        if (IsBlank(source)) {
            return false;
        }

        try {
            // A record with fewer than six fields throws when a missing index is read, and that is
            // caught and treated as unparseable.
            string[] data = SplitText(source, new string[] {Module1.ba<string>(152874928)}, StringSplitOptions.RemoveEmptyEntries);

            var dateBuild = DateTime.ParseExact(data[2],
              Module1.ba<string>(1953250846),
              GetInvariantCulture(),
              DateTimeStyles.AssumeUniversal);
            var dateInit = dateBuild.ToUniversalTime();

            dateBuild = DateTime.ParseExact(data[3],
              Module1.ba<string>(1953250846),
              GetInvariantCulture(),
              DateTimeStyles.AssumeUniversal);
            var dateEnd = dateBuild.ToUniversalTime();

            dateBuild = DateTime.ParseExact(data[4],
            Module1.bd<string>(-1992657363),
              GetInvariantCulture(),
              DateTimeStyles.AssumeUniversal);
            var dateReference = dateBuild.ToUniversalTime();

            // Rebuilding goes through the constructor, so a stored record with an invalid model, a
            // tier outside 15..45 or an issue date before now throws here and is dropped.
            entry = new TrialEntry(data[0], int.Parse(data[1]), dateInit)
            {
                StartedUtc = dateEnd,
                LastCheckUtc = dateReference,
                UsedDays = int.Parse(data[5])
            };
        } catch (Exception ex) {
            // Every parse failure, whether a bad date, number or field count, is logged and
            // reported as false.
            RalroRa.DebugLogger.Error(Module1.az<string>(170674618), ex);

            return false;
        }

        return true;
    }

    internal string ModelName { get; private set; }
    internal int Tier { get; private set; }
    internal DateTime IssueDateUtc { get; private set; }
    /// <summary>
    /// Entries built through the constructor alone start their usage clock now; TryParseEntry
    /// overwrites both dates from the stored text.
    /// </summary>
    internal DateTime StartedUtc { get; private set; } = DateTime.UtcNow;
    internal DateTime LastCheckUtc { get; private set; } = DateTime.UtcNow;
    internal int UsedDays { get; private set; }

    internal static string Combine(string first, string second) {
        return first + second;
    }

    internal static ArgumentException CreateArgumentError(string message) {
        return new ArgumentException(message);
    }

    internal static string JoinThree(string first, string second, string third) {
        return first + second + third;
    }

    internal static Mutex CreateMutex(bool initiallyOwned, string name) {
        return new Mutex(initiallyOwned, name);
    }

    internal static bool WaitForMutex(WaitHandle handle, TimeSpan timeout, bool exitContext) {
        return handle.WaitOne(timeout, exitContext);
    }

    internal static void ReleaseLock(Mutex mutex) {
        mutex.ReleaseMutex();
    }

    internal static void DisposeObject(IDisposable disposable) {
        disposable.Dispose();
    }

    internal static string JoinLines(string[] parts) {
        return string.Concat(parts);
    }

    /// <summary>
    /// Used by GetRemainingDays to take the tighter of the calendar limit and the used-days limit.
    /// </summary>
    internal static int MinOf(int first, int second) {
        return Math.Min(first, second);
    }

    /// <summary>
    /// Registry.SetValue creates the key if it is missing and expects the key name to begin with a
    /// valid root key name.
    /// </summary>
    internal static void WriteRegistryValue(string keyName, string valueName, object value, RegistryValueKind kind) {
        Microsoft.Win32.Registry.SetValue(keyName, valueName, value, kind);
    }

    /// <summary>
    /// Used for both formatting and parsing so that the registry text does not depend on the
    /// current culture.
    /// </summary>
    internal static CultureInfo GetInvariantCulture() {
        return CultureInfo.InvariantCulture;
    }

    internal static string FormatText(string format, object[] args) {
        return string.Format(format, args);
    }

    /// <summary>
    /// Only null and empty count as blank; whitespace-only text is passed on and fails later in
    /// parsing.
    /// </summary>
    internal static bool IsBlank(string value) {
        return string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// Shared by record splitting and field splitting, and both calls pass RemoveEmptyEntries.
    /// </summary>
    internal static string[] SplitText(string value, string[] separators, StringSplitOptions options) {
        return value.Split(separators, options);
    }
}
