/*
 * Stores each model's trial periods in one registry string. Each entry holds the trial length, the
 * expiry, the start time, the last update time and the number of days counted so far, and an entry
 * is identified by its trial length plus expiry. Start and Update read, change and save the list
 * while holding a named system-wide mutex for that model, so concurrent processes do not overwrite
 * each other's changes; the read-only queries do not take the mutex. Get and Save log registry
 * errors instead of throwing, Save also calls RegistryIntegrity.Update, and entries that fail to
 * parse are dropped when the list is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace RalroRa
{
    /// <summary>
    /// Represents a trial period.
    /// </summary>
    internal class TrialPeriod
    {
        internal string Model { get; private set; }

        internal int Trial { get; private set; }

        internal DateTime Expires { get; private set; }

        /// <summary>
        /// Both timestamps default to the creation time in UTC; TryParse replaces them with the
        /// stored values.
        /// </summary>
        internal DateTime StartedOn { get; private set; } = DateTime.UtcNow;

        internal DateTime ModifiedOn { get; private set; } = DateTime.UtcNow;

        /// <summary>
        /// Whole days of use counted by Update, compared with Trial in GetLocalRemainingDays.
        /// </summary>
        internal int Days { get; private set; }

        /// <summary>
        /// Allows only trials of 15 to 45 days inclusive and an expiry that has not passed.
        /// TryParse builds entries through this constructor, so a stored entry whose expiry has
        /// passed fails to parse and is missing from the next read.
        /// </summary>
        private TrialPeriod(string model, int trial, DateTime expires)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            if (trial < 15 || trial > 45)
            {
                throw new ArgumentException("trial is invalid");
            }

            if (expires < DateTime.UtcNow)
            {
                throw new ArgumentException("expires is invalid");
            }

            Model = model;
            Trial = trial;
            Expires = expires;
        }

        internal static void Start(string model, int trial, DateTime expires)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            // The mutex name is shared with Update, and the Global prefix makes it visible across
            // sessions. If the mutex is not acquired within five seconds, the call only logs an
            // error.
            using (Mutex mutex = new Mutex(false, "Global\\" + model + " License Management"))
            {
                if (mutex.WaitOne(TimeSpan.FromSeconds(5), false))
                {
                    try
                    {
                        List<TrialPeriod> trialPeriods = Get(model);

                        // An entry with the same trial and expiry means nothing is added, so
                        // calling Start again has no effect.
                        if (trialPeriods.Exists(delegate (TrialPeriod item)
                        {
                            return trial.Equals(item.Trial) && DateTime.Compare(expires, item.Expires) == 0;
                        }))
                        {
                            DebugLogger.Debug("The trial period has already started for model: " + model);

                            return;
                        }

                        // A trial out of range or an expiry that has passed makes the constructor
                        // throw here; the error is logged and nothing is saved.
                        trialPeriods.Add(new TrialPeriod(model, trial, expires));
                        Save(model, trialPeriods);
                    }
                    catch (Exception ex)
                    {
                        DebugLogger.Error("An error occurred while starting trial period for model: " + model, ex);
                    }
                    finally
                    {
                        // The release runs only on the path where WaitOne succeeded, so it never
                        // releases a mutex this thread does not own.
                        mutex.ReleaseMutex();
                    }
                }
                else
                {
                    DebugLogger.Error("Failed to acquire exclusive access to the trial periods for model: " + model);
                }
            }
        }

        internal static void Update(string model, int trial, DateTime expires)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            using (Mutex mutex = new Mutex(false, "Global\\" + model + " License Management"))
            {
                if (mutex.WaitOne(TimeSpan.FromSeconds(5), false))
                {
                    bool updated = false;

                    try
                    {
                        DebugLogger.Debug("Updating trial period elapsed time...");

                        List<TrialPeriod> trialPeriods = Get(model);

                        foreach (TrialPeriod trialPeriod in trialPeriods)
                        {
                            // Only the first entry with this trial and expiry is updated.
                            if (trial.Equals(trialPeriod.Trial) && expires.Equals(trialPeriod.Expires))
                            {
                                if (trialPeriod.ModifiedOn != DateTime.MinValue)
                                {
                                    // Whole days only: with ModifiedOn 2 days and 5 hours ago,
                                    // Days grows by 2 and ModifiedOn resets to now, so the 5 hours
                                    // are not carried over. Under one day nothing changes and
                                    // nothing is saved, so the time keeps adding up until a full
                                    // day has passed.
                                    TimeSpan timeSpan = DateTime.UtcNow - trialPeriod.ModifiedOn;

                                    if (timeSpan.Days > 0)
                                    {
                                        trialPeriod.Days += timeSpan.Days;
                                        trialPeriod.ModifiedOn = DateTime.UtcNow;

                                        DebugLogger.Debug("Time added to trial period: " + timeSpan.Days + " (" + trialPeriod.Days + " elapsed days)");

                                        updated = true;
                                    }
                                }

                                break;
                            }
                        }

                        // The list is rewritten only when a count changed, which avoids a registry
                        // write on every call.
                        if (updated)
                        {
                            Save(model, trialPeriods);
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugLogger.Error("An error occurred while updating trial period for model: " + model, ex);
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
                else
                {
                    DebugLogger.Error("Failed to acquire exclusive access to the trial periods for model: " + model);
                }
            }
        }

        /// <summary>
        /// Returns the smaller of the calendar days left and the trial minus counted days. For
        /// example, trial 30 started 10.5 days ago gives 19.5 days, whose Days part 19 plus 1 is
        /// 20; with 8 counted days the count-based value is 22, so 20 is returned. With no match
        /// the result is 0, and it can go negative after the end.
        /// </summary>
        internal static int GetLocalRemainingDays(string model, int trial, DateTime expires)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            int remainingDays = 0;

            foreach (TrialPeriod trialPeriod in Get(model))
            {
                if (trial.Equals(trialPeriod.Trial) && DateTime.Compare(expires, trialPeriod.Expires) == 0)
                {
                    TimeSpan timeSpan = trialPeriod.StartedOn.AddDays(trialPeriod.Trial) - DateTime.UtcNow;

                    int remainingDaysFromUtcNow = timeSpan.Days + 1;
                    int remainingDaysFromTrial = trialPeriod.Trial - trialPeriod.Days;

                    remainingDays = Math.Min(remainingDaysFromUtcNow, remainingDaysFromTrial);

                    break;
                }
            }

            return remainingDays;
        }

        /// <summary>
        /// Matches the same way as Exists but also returns the stored start time, or
        /// DateTime.MinValue when no entry matches.
        /// </summary>
        internal static bool TryGetStartedOn(string model, int trial, DateTime expires, out DateTime startedOn)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            startedOn = DateTime.MinValue;

            foreach (TrialPeriod trialPeriod in Get(model))
            {
                if (trial.Equals(trialPeriod.Trial) && DateTime.Compare(expires, trialPeriod.Expires) == 0)
                {
                    startedOn = trialPeriod.StartedOn;

                    DebugLogger.Debug("A trial period has been activated for model: " + model + " with " + trial + " days and expires " + expires.ToString("o"));
                    return true;
                }
            }

            DebugLogger.Debug("No trial period has been activated for model: " + model + " with " + trial + " days and expires " + expires.ToString("o"));
            return false;
        }

        /// <summary>
        /// Counts every stored entry for the model that parsed, whatever its trial length or
        /// expiry.
        /// </summary>
        internal static int Count(string model)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            int trialCount = Get(model).Count();

            DebugLogger.Debug(trialCount + " trial licenses activated for model: " + model);

            return trialCount;
        }

        internal static bool Exists(string model, int trial, DateTime expires)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            foreach (TrialPeriod trialPeriod in Get(model))
            {
                if (trial.Equals(trialPeriod.Trial) && DateTime.Compare(expires, trialPeriod.Expires) == 0)
                {
                    DebugLogger.Debug("A trial period has been activated for model: " + model + " with " + trial + " days and expires " + expires.ToString("o"));
                    return true;
                }
            }

            DebugLogger.Debug("No trial period has been activated for model: " + model + " with " + trial + " days and expires " + expires.ToString("o"));
            return false;
        }

        private static List<TrialPeriod> Get(string model)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            List<TrialPeriod> trialPeriods = new List<TrialPeriod>();

            try
            {
                // A missing registry value reads as null, which Deserialize turns into an empty
                // list.
                trialPeriods = Deserialize((string)LicenseUtils.GetRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Digital River\License", "Trial." + model, null));
            }
            catch (Exception ex)
            {
                DebugLogger.Error("An error occurred while retrieving trial periods for model: " + model, ex);
            }

            return trialPeriods;
        }

        private static void Save(string model, List<TrialPeriod> trialPeriods)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            try
            {
                // A null list is saved as an empty string, which reads back as no trial periods.
                if (trialPeriods == null)
                {
                    trialPeriods = new List<TrialPeriod>();
                }

                string data = Serialize(trialPeriods);

                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Digital River\License", "Trial." + model, data, RegistryValueKind.String);

                RegistryIntegrity.Update();
            }
            catch (Exception ex)
            {
                DebugLogger.Error("An error occurred while saving trial periods for model: " + model, ex);
            }
        }

        private static string Serialize(List<TrialPeriod> trialPeriods)
        {
            string data = "";

            if (trialPeriods != null)
            {
                foreach (TrialPeriod trialPeriod in trialPeriods)
                {
                    // Each entry is written as six comma-separated fields ending in ';'. For
                    // example, a 30-day trial with 4 counted days writes
                    // "model,30,expires,started,modified,4;", with each time in the yyyy-MM-dd
                    // HH:mm:ss format.
                    data += string.Format("{0},{1},{2},{3},{4},{5};", trialPeriod.Model, trialPeriod.Trial, trialPeriod.Expires.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        trialPeriod.StartedOn.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), trialPeriod.ModifiedOn.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), trialPeriod.Days);
                }
            }

            return data;
        }

        private static List<TrialPeriod> Deserialize(string data)
        {
            List<TrialPeriod> trialPeriods = new List<TrialPeriod>();

            if (!string.IsNullOrEmpty(data))
            {
                // The final ';' leaves an empty piece at the end, which RemoveEmptyEntries drops.
                string[] lines = data.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string line in lines)
                {
                    if (TryParse(line, out TrialPeriod trialPeriod))
                    {
                        trialPeriods.Add(trialPeriod);
                    }
                }
            }

            return trialPeriods;
        }

        private static bool TryParse(string line, out TrialPeriod trialPeriod)
        {
            trialPeriod = null;

            if (string.IsNullOrEmpty(line))
            {
                return false;
            }

            try
            {
                string[] fields = line.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                // The stored text carries no zone, so it is read as UTC and returned with Kind
                // Utc, matching the UtcNow values it was written from.
                DateTime expires = DateTime.ParseExact(fields[2], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUniversalTime();
                DateTime startedOn = DateTime.ParseExact(fields[3], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUniversalTime();
                DateTime modifiedOn = DateTime.ParseExact(fields[4], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUniversalTime();

                // The constructor checks the model, trial range and expiry again. A failure there,
                // a bad number or too few fields makes the code log the error and drop this entry
                // only.
                trialPeriod = new TrialPeriod(fields[0], int.Parse(fields[1]), expires) { StartedOn = startedOn, ModifiedOn = modifiedOn, Days = int.Parse(fields[5]) };
            }
            catch (Exception ex)
            {
                DebugLogger.Error("An error occurred while parsing trial period", ex);

                return false;
            }

            return true;
        }
    }
}
