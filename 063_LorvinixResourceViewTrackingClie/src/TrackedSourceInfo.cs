using System;
using Sytato.Utility;

namespace Lorvinix.ResourceViewTracking.Client
{
  /// <summary>
  /// Represents the source of reads, including the user's identity and this device/app's identity.
  /// </summary>
  public sealed class TrackedSourceInfo : IEquatable<TrackedSourceInfo>
  {
    /// <summary>
    /// Initializes a new instance of <see cref="TrackedSourceInfo"/>.
    /// </summary>
    /// <param name="userId">The user's identity as assigned by the tracking service.</param>
    /// <param name="deviceAppId">An identity for this device/app combination as assigned by the tracking
    /// service.</param>
    /// <param name="userAgent">The value of the User-Agent header that will be sent to the tracking
    /// service to distinguish app versions for certain tracking services.</param>
    public TrackedSourceInfo(string userId, string deviceAppId, string userAgent)
    {
      if (userId == null)
        throw new ArgumentNullException("userId");
      if (deviceAppId == null)
        throw new ArgumentNullException("deviceAppId");
      if (userAgent == null)
        throw new ArgumentNullException("userAgent");
      // The Trim comparison rejects values with leading or trailing whitespace, so " a" and "a"
      // can never be two different sources.
      if (userId.Length == 0 || userId.Trim() != userId)
        throw new ArgumentException("userId must not be empty or have leading or trailing whitespace.", "userId");
      if (deviceAppId.Length == 0 || deviceAppId.Trim() != deviceAppId)
        throw new ArgumentException("deviceAppId must not be empty or have leading or trailing whitespace.", "deviceAppId");
      // The user agent is sent as a header, and the same rule keeps surrounding whitespace out of
      // it.
      if (userAgent.Length == 0 || userAgent.Trim() != userAgent)
        throw new ArgumentException("userAgent must not be empty or have leading or trailing whitespace.", "userAgent");
      m_userId = userId;
      m_deviceAppId = deviceAppId;
      m_userAgent = userAgent;
    }

    /// <summary>
    /// Gets the user's identity as assigned by the tracking service.
    /// </summary>
    public string UserId
    {
      get { return m_userId; }
    }

    /// <summary>
    /// Gets the identity of the user's current device/app combination as assigned by the tracking
    /// service.
    /// </summary>
    public string DeviceAppId
    {
      get { return m_deviceAppId; }
    }

    /// <summary>
    /// Gets the the value of the User-Agent header that will be sent to the tracking
    /// service to distinguish app versions for certain tracking services.
    /// </summary>
    public string UserAgent
    {
      get { return m_userAgent; }
    }

    /// <summary/>
    public override bool Equals(object obj)
    {
      return Equals(obj as TrackedSourceInfo);
    }

    /// <summary/>
    public bool Equals(TrackedSourceInfo other)
    {
      // All three strings take part, so a new user agent after an app update makes a separate
      // source group when records are submitted.
      return other != null && other.m_userId == m_userId && other.m_deviceAppId == m_deviceAppId && other.m_userAgent == m_userAgent;
    }

    /// <summary/>
    public override int GetHashCode()
    {
      // Every field is non-null after construction, so hashing needs no null checks.
      return HashCodeUtility.CombineHashCodes(m_userId.GetHashCode(), m_deviceAppId.GetHashCode(), m_userAgent.GetHashCode());
    }

    /// <summary/>
    public override string ToString()
    {
      return StringUtility.FormatInvariant("userId='{0}', deviceAppId='{1}', userAgent='{2}'", m_userId, m_deviceAppId, m_userAgent);
    }

    /// <summary/>
    public static bool operator ==(TrackedSourceInfo left, TrackedSourceInfo right)
    {
      return ObjectImpl.OperatorEquality<TrackedSourceInfo>(left, right);
    }

    /// <summary/>
    public static bool operator !=(TrackedSourceInfo left, TrackedSourceInfo right)
    {
      return ObjectImpl.OperatorInequality<TrackedSourceInfo>(left, right);
    }

    readonly string m_userId;
    readonly string m_deviceAppId;
    readonly string m_userAgent;
  }
}
