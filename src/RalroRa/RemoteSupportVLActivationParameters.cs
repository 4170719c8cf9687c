using System;

namespace RalroRa
{
    /// <inheritdoc cref="UserVLActivationParameters"/>
    public class RemoteSupportVLActivationParameters : UserVLActivationParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteSupportVLActivationParameters"/> class.
        /// </summary>
        /// <param name="computerName">The computer name.</param>
        /// <param name="args">The activation arguments.</param>
        public RemoteSupportVLActivationParameters(String computerName, String[] args) : base("BSTB1S", computerName, args) { }

        /// <inheritdoc />
        protected override Int32 ParseUsers(String usersStr)
        {
            if (int.TryParse(usersStr, out var num))
            {
                if (num < 5 || num > 25)
                    throw new ArgumentException($"{nameof(num)}{num} no valid value!");

                return num;
            }

            throw new ArgumentException($"{nameof(usersStr)} {usersStr} is not a valid value!");
        }
    }
}
