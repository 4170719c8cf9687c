using System;

namespace RalroRa
{
    /// <summary>
    /// A volume-licence activation whose first argument is the user count.
    /// </summary>
    public abstract class UserVLActivationParameters : VLActivationParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserVLActivationParameters"/> class.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="computerName">The computer name.</param>
        /// <param name="args">The activation arguments: the user count first.</param>
        protected UserVLActivationParameters(String productCode, String computerName, String[] args) : base(productCode, computerName)
        {
            Users = ParseUsers(GetArgument(args, 0));
        }

        /// <summary>
        /// Gets the user count.
        /// </summary>
        public Int32 Users { get; }

        /// <summary>
        /// Parses the user count; a value the product does not accept is an <see cref="ArgumentException"/>.
        /// </summary>
        protected abstract Int32 ParseUsers(String usersStr);
    }
}
