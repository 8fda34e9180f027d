using System;
using Newtonsoft.Json;
namespace Lorvinix.TouchPoints.Models.Query
{
    public sealed class RecentActivityResultDto
    {
        /// <summary>
        /// A parameterless constructor lets a serializer create the object and fill it through
        /// setters.
        /// </summary>
        public RecentActivityResultDto()
        {
            
        }

        /// <summary>
        /// Gets the ID of the Lorvinix user associated with the device that reported this data. If a device is not
        /// registered as belonging to an account, then this goes to the account used to
        /// litmit space usage.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Gets the name of the component that originated the piece of 
        /// information, such as LorvinixAndroid or TablePortal.
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// Gets the version number of the module or application that originated
        /// the record.
        /// </summary>
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Gets the name of the hardware platform, such as iPhone, iPad, SurfaceTablet,
        /// SurfacePhone, iPod or Windows.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Platform { get; set; }

        /// <summary>
        /// Gets the version of the operating system, such as iOS 9.2, WM_BLUEFRIDAY,
        /// Android4.2 or Windows10
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string OperatingSystem { get; set; }

        /// <summary>
        /// Gets the time when the experience occurred, including time zone offset.
        /// </summary>
        public DateTimeOffset Date { get; set; }
    }
}
