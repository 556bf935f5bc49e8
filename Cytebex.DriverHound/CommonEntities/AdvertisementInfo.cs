/*
 * Plain data for an advertisement's text and link, aimed at one destination application, a minimum
 * and maximum version, and a user registration role.
 */
namespace Cytebex.DriverHound.CommonEntities
{
    using System;

    public class AdvertisementInfo
    {
        public enum RegistrationRole
        {
            Any,
            Registered,
            Unregistered
        }

        public string Id { get; set; }

        public string DestinationApplication { get; set; }

        public Version MinVersion { get; set; }

        public Version MaxVersion { get; set; }

        public string Text { get; set; }

        public string Url { get; set; }

        public RegistrationRole DestinationUserRole { get; set; }
    }
}
