using System;

namespace RalroRa
{
    /// <inheritdoc cref="EditionUserVLActivationParameters"/>
    public class RemoteVLActivationParameters : EditionUserVLActivationParameters
    {
        private const String UnlimitedUsers = "UNLIMITED";

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteVLActivationParameters"/> class.
        /// </summary>
        /// <param name="computerName">The computer name.</param>
        /// <param name="args">The activation arguments.</param>
        public RemoteVLActivationParameters(String computerName, String[] args) : base("ONE", computerName, args) { }

        /// <inheritdoc />
        protected override Boolean ValidateEdition()
        {
            return strONE.Equals(Edition) || strWRITE.Equals(Edition) || strVALIDATE.Equals(Edition) || "SECURITY".Equals(Edition);
        }

        /// <inheritdoc />
        protected override Int32 ParseUsers(String usersStr)
        {
            if (UnlimitedUsers.Equals(usersStr))
                return 50;

            const Int32 minValue = 1;
            const Int32 maxValue = 50;

            if (int.TryParse(usersStr, out var num))
            {
                if (num < minValue || num > maxValue) // no more than 50
                    throw new ArgumentException($"{nameof(Users)}{num} no valid value!");

                return num;
            }

            throw new ArgumentException($"{nameof(usersStr)} {usersStr} is not a valid value!");
        }
    }
}
