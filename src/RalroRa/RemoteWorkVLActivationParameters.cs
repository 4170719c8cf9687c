using System;

namespace RalroRa
{
    /// <inheritdoc cref="UserVLActivationParameters"/>
    public class RemoteWorkVLActivationParameters : UserVLActivationParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteWorkVLActivationParameters"/> class.
        /// </summary>
        /// <param name="computerName">The computer name.</param>
        /// <param name="args">The activation arguments.</param>
        public RemoteWorkVLActivationParameters(String computerName, String[] args) : base("REMOTE_WORK", computerName, args) { }

        /// <inheritdoc />
        protected override Int32 ParseUsers(String usersStr)
        {
            if (int.TryParse(usersStr, out var num))
            {
                if (num < 1)
                    throw new ArgumentException($"{nameof(Users)}{num} no valid value!");

                return num;
            }

            throw new ArgumentException($"{nameof(usersStr)} {usersStr} is not a valid value!");
        }
    }
}
