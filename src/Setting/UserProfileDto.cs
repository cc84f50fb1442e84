/*
 * Holds user profile fields and a token, and validates the mobile number, name and family name
 * into one combined message string.
 */
using System;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Setting
{
    public class UserProfileDto
    {
        public string UserName { get; set; } = "";
        public string UserFamily { get; set; } = "";
        public string UserEmail { get; set; } = "";
        public string UserMobile { get; set; } = "";

        public string Token { get; set; }
        /// <summary>
        /// An empty result means every check passed; each failure appends a newline and its
        /// message.
        /// </summary>
        public string ChkAll()
        {
            string suc = "";

            if (!ClsUtil.ChkMobileNumber(this.UserMobile))
            {
                suc += Environment.NewLine + "اطلاعات شماره موبایل را تصحیح کنید ";
            }
            // Two characters or fewer fail: "Al" fails, "Ali" passes.
            if (this.UserName.Length <= 2)
            {
                suc += Environment.NewLine + "نام را تصحیح کنید  ";
            }
            if (this.UserFamily.Length <= 2)
            {
                suc += Environment.NewLine + "نام خانوادگی  را تصحیح کنید  ";
            }
            return suc;
        }

    }
}
