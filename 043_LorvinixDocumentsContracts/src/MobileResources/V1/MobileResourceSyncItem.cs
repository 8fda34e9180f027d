/*
 * Sync item whose whole meaning is its Id, in the form "deviceAppId/resourceId". JoinSyncItemId
 * and SplitSyncItemId build and parse that form. ValidateCore parses it and then checks the
 * resource part.
 */
using System;
using Sytato.Utility;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.MobileResources.V1
{
    public sealed class MobileResourceSyncItem : SyncItem
    {
        public const string ServiceName = "MobileResources";

        public MobileResourceSyncItem()
        {
        }

        /// <summary>
        /// The id <see cref="SplitSyncItemId"/> takes apart.
        /// </summary>
        public static String JoinSyncItemId(int deviceAppId, String resourceId)
        {
            // Invariant culture keeps the number in plain digits, so SplitSyncItemId's int.Parse
            // can read it back.
            return deviceAppId.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + resourceId;
        }

        public static void SplitSyncItemId(String itemId, out int deviceAppId, out String resourceId)
        {
            // Splitting at the first slash only: "5/a/b" gives app id 5 and resource id "a/b". An
            // id without a slash throws SyncItemException, and a non-numeric prefix throws from
            // int.Parse.
            var splitResult = itemId.Split(new[] {'/'}, 2);
            if (splitResult.Length != 2)
                throw new SyncItemException("Invalid sync Id: Should be in the format '(deviceapp ID)/(resourceId)'");
            deviceAppId = int.Parse(splitResult[0]);
            resourceId = splitResult[1];
        }

        protected override Boolean IsEquivalentToCore(SyncItem other)
        {
            // No fields beyond Id exist, so any two items are equivalent.
            return true; //only the id matters
        }

        protected override SyncItem CloneCore()
        {
            return new MobileResourceSyncItem(this);
        }

        protected override void ValidateCore()
        {
            int appId;
            String resId;
            SplitSyncItemId(Id, out appId, out resId);

            if (!ResourceIdUtility.IsLegalId(resId))
                throw new SyncItemException("Resource ID \"" + resId + "\" is in an invalid format.");
        }

        private MobileResourceSyncItem(MobileResourceSyncItem source) : base(source)
        {
        }
    }
}
