using System;

namespace RalroRa
{
    /// <inheritdoc cref="EditionVLActivationParameters"/>
    public class SecurityVLActivationParameters : EditionVLActivationParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityVLActivationParameters"/> class.
        /// </summary>
        /// <param name="computerName">The computer name.</param>
        /// <param name="args">The activation arguments.</param>
        public SecurityVLActivationParameters(String computerName, String[] args) : base("RDP", computerName, args){ }

        /// <inheritdoc />
        protected override Boolean ValidateEdition()
        {
            return strONE.Equals(Edition) || strWRITE.Equals(Edition);
        }
    }
}
