using System;

namespace RalroRa
{
    /// <summary>
    /// A volume-licence activation whose first argument is the edition.
    /// </summary>
    public abstract class EditionVLActivationParameters : VLActivationParameters
    {
        protected const String strONE = "ONE";
        protected const String strWRITE = "WRITE";
        protected const String strVALIDATE = "VALIDATE";

        /// <summary>
        /// Initializes a new instance of the <see cref="EditionVLActivationParameters"/> class.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="computerName">The computer name.</param>
        /// <param name="args">The activation arguments: the edition first.</param>
        protected EditionVLActivationParameters(String productCode, String computerName, String[] args) : base(productCode, computerName)
        {
            Edition = GetArgument(args, 0);

            if (!ValidateEdition())
                throw new ArgumentException($"{nameof(Edition)} {Edition} is not a valid value!");
        }

        /// <summary>
        /// Gets the edition.
        /// </summary>
        public String Edition { get; }

        /// <summary>
        /// Tells whether <see cref="Edition"/> is one that the product accepts.
        /// </summary>
        protected abstract Boolean ValidateEdition();
    }
}
