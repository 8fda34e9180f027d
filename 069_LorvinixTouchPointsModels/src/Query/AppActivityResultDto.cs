using Lorvinix.TouchPoints.Models;
using System;
using System.ComponentModel.DataAnnotations;
namespace Lorvinix.TouchPoints.Models.Query
{
    /// <summary>
    /// Query result whose values, except Date, are fixed by the constructor and exposed through
    /// getters only. There is no parameterless constructor and no setters, so a deserializer must
    /// bind the constructor parameters by name.
    /// </summary>
    public sealed class AppActivityResultDto
    {
        private readonly string m_eventType;
        private readonly string m_appId;
        private readonly string m_appVersion;
        private readonly string m_deviceId;
        private readonly string m_platform;
        private readonly string m_platformVersion;
        private readonly int m_userId;

        /// <summary>
        /// Each argument is stored as given without checks, so null strings stay null.
        /// </summary>
        public AppActivityResultDto
        (
            string         eventType,
            DateTimeOffset date,
            string         appId,
            string         appVersion,
            string         deviceId,
            string         platform,
            string         platformVersion,
            int            userId
        )
        {
            m_eventType      = eventType;
            // Date has a public setter and can change after construction, unlike the other values.
            Date             = date;
            m_appId          = appId;
            m_appVersion     = appVersion;
            m_deviceId       = deviceId;
            m_platform       = platform;
            m_platformVersion = platformVersion;
            m_userId         = userId;
        }

        /// <summary>
        /// [Required] takes effect only when DataAnnotations validation runs; the constructor
        /// accepts null anyway.
        /// </summary>
        [Required]
        public string EventType
        {
            get { return m_eventType; }
        }

        /// <summary>
        /// Gets the time when the experience occurred, including time zone offset.
        /// </summary>
        [Required]
        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// Gets the name of the component that originated the piece of 
        /// information, such as LorvinixAndroid or TablePortal.
        /// </summary>
        [Required]
        public string AppId
        {
            get { return m_appId; }
        }

        /// <summary>
        /// User associated with the device that reported this data. If a device is not
        /// registered as belonging to an account, then this goes to the account used to
        /// litmit space usage.
        /// </summary>
        [Required]
        public int UserId
        {
            get { return m_userId; }
        }

        /// <summary>
        /// Gets the version number of the module or application that originated
        /// the record.
        /// </summary>
        public string AppVersion
        {
            get { return m_appVersion; }
        }

        /// <summary>
        /// Gets the name of the component that originated the piece of information,
        /// such as "LorvinixAndroid1" or "TablePortal2".
        /// </summary>
        public string DeviceId
        {
            get { return m_deviceId; }
        }

        /// <summary>
        /// Gets the name of the hardware platform, such as iPhone, iPad, SurfaceTablet,
        /// SurfacePhone, iPod or Windows.
        /// </summary>
        public string Platform
        {
            get { return m_platform; }
        }

        /// <summary>
        /// Gets the version of the operating system, such as iOS 9.2, WM_BLUEFRIDAY,
        /// Android4.2 or Windows10
        /// </summary>
        public string PlatformVersion
        {
            get { return m_platformVersion; }
        }
    }
}
