/*
 * Exception signalling that a device subscription has expired, with a fixed message.
 */
using System;

namespace CALRIBEX.TELRARA.Notification.Core
{
    public class DeviceSubscriptonExpiredException : Exception
    {
        
        public DeviceSubscriptonExpiredException()
            : base("Device Subscription has Expired")
        { }
    }
}
