using System;

namespace RalroRa
{
    /// <summary>
    /// A volume-licence activation whose arguments are the edition, then the user count.
    /// </summary>
    public abstract class EditionUserVLActivationParameters : EditionVLActivationParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditionUserVLActivationParameters"/> class.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="computerName">The computer name.</param>
        /// <param name="args">The activation arguments: the edition, then the user count.</param>
        protected EditionUserVLActivationParameters(String productCode, String computerName, String[] args) : base(productCode, computerName, args)
        {
            Users = ParseUsers(GetArgument(args, 1));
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
