using System;

namespace RalroRa
{
    /// <summary>
    /// What every volume-licence activation keeps: the product code and the computer name, with the
    /// positional arguments read through <see cref="GetArgument"/>.
    /// </summary>
    public abstract class VLActivationParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VLActivationParameters"/> class.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="computerName">The computer name.</param>
        protected VLActivationParameters(String productCode, String computerName)
        {
            if (String.IsNullOrEmpty(computerName))
                throw new ArgumentException($"{nameof(computerName)} is missing!");

            ProductCode = productCode;
            ComputerName = computerName;
        }

        /// <summary>
        /// Gets the product code.
        /// </summary>
        public String ProductCode { get; }

        /// <summary>
        /// Gets the computer name.
        /// </summary>
        public String ComputerName { get; }

        /// <summary>
        /// Gets the argument at <paramref name="index"/>; a missing or empty one is an <see cref="ArgumentException"/>.
        /// </summary>
        protected static String GetArgument(String[] args, Int32 index)
        {
            if (args == null || args.Length <= index || String.IsNullOrEmpty(args[index]))
                throw new ArgumentException($"argument {index + 1} is missing!");

            return args[index];
        }
    }
}
