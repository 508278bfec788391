/*
 * Holds the school settings payload: ad and notice string lists, an attendance window, QR code
 * info and weather nested as city plus today's details.
 */
using System.Collections.Generic;

namespace VelraTro.Security.Upstream.ZenreLio.Model
{
    public class SchoolSetting
    {
        public IEnumerable<string> Ads { get; set; }

        public AttendTime AttendTime { get; set; }

        public IEnumerable<string> Notice { get; set; }

        public Qrcode QrcodeInfo { get; set; }

        public Weather Weather { get; set; }
    }

    public class AttendTime
    {
        /// <summary>
        /// Start and end stay raw strings; nothing here parses or checks them.
        /// </summary>
        public string StartTime { get; set; }

        public string EndTime { get; set; }
    }

    public class Qrcode
    {
        public string Icon { get; set; }

        public string Description { get; set; }
    }

    public class Weather
    {
        public City City { get; set; }

        public DateInfo Today { get; set; }
    }

    public class City
    {
        public string CityId { get; set; }

        public string CityName { get; set; }

        public string Time { get; set; }
    }

    public class DateInfo
    {
        public string Date { get; set; }

        public string Week { get; set; }

        /// <summary>
        /// This string is distinct from the Weather class that holds City and Today.
        /// </summary>
        public string Weather { get; set; }

        public string Temperature { get; set; }

        public string Wind { get; set; }

        public string Icon { get; set; }

        public string Aqi { get; set; }
    }
}
