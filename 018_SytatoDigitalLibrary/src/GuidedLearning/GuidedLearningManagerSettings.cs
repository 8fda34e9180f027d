using System;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Net;

namespace Sytato.DigitalLibrary.GuidedLearning
{
    /// <summary>
    /// Settings for the <see cref="GuidedLearningManager"/> class.
    /// </summary>
    public sealed class GuidedLearningManagerSettings
    {
        /// <summary>
        /// The directory in which Guided Learning data is stored.
        /// </summary>
        public string GuidedLearningManagerPath { get; set; }

        /// <summary>
        /// Gets information on a particular resource.
        /// </summary>
        public Func<string, ResourceField, ResourceInfo?> GetResourceInfo { get; set; }

        /// <summary>
        /// A Web request factory.
        /// </summary>
        public IHttpWebRequestFactory WebRequestFactory { get; set; }

        /// <summary>
        /// The authenticate product ID.
        /// </summary>
        public string ProductId { get; set; }
    }
}
