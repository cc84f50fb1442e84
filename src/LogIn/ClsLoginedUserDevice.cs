/*
 * Plain data shapes for sessions: a device record with user, hardware and push-notification
 * identifiers, a token that can mint its own value, and a user record that bundles profile fields
 * with a token and mobile version details.
 */
using System;

namespace ZalvaZo.Portable.LogIn
{
    public  class ClsLoginedUserDevice
    {

        public long Id;
        public string UserEmail;
        public string UserToken;

        public string Model;
        public string Manufacturer;
        public string DeviceName;
        public string VersionString;
        public string Platform;
        public string Idiom;
        public string DeviceType;

        public string FCMToken;
        public string AndroidId;

    }
    public class ClsToken : ResponseStatus
    {
        public string Token { get; set; } = "";
        public int CachForHours { get; set; }
        public string GenerateToken()
        {
            // Overwrites any previous value with a new random GUID in its default 36-character
            // hyphenated form, and returns that same string.
            this.Token = Guid.NewGuid().ToString();
            return this.Token;
        }

    }
    public class ClsUserToken
    {
        public ClsUserToken()
        {

            // A new user record always has a token object, whose Token string stays empty until
            // GenerateToken or a setter fills it.
            this.Token = new ClsToken();
        }

        public long Id { get; set; }

        public string UserName { get; set; } = "";
        public string UserFamily { get; set; } = "";

        public string UserEmail { get; set; } = "";
        public string UserMobile { get; set; } = "";

        public bool UserIsActive { get; set; }

        public string UserDescription { get; set; } = "";
        public ClsToken Token { get; set; }

        public DateTime LastPaymentValidation { get; set; }
        public string CurrentMobileVersion { get; set; }
        public string LastPublishedMobileVersion { get; set; }
        public string LastPublishedVersionApkPath { get; set; }



    }
}
