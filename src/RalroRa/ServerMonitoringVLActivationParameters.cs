using System;

namespace RalroRa
{
    public class ServerMonitoringVLActivationParameters : UserVLActivationParameters
    {
        public ServerMonitoringVLActivationParameters(String computerName, String[] args) : base("BSTB1M", computerName, args) { }

        protected override Int32 ParseUsers(String usersStr)
        {
            if (int.TryParse(usersStr, out var num))
            {
                if (num < 1)
                    throw new ArgumentException($"{nameof(num)}{num} no valid value!");

                return num;
            }

            throw new ArgumentException($"{nameof(usersStr)} {usersStr} no valid value!");
        }
    }
}
