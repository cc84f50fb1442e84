namespace ZalvaZo.Portable.LogIn
{
    /// <summary>
    /// The body of Users/NewUser: the new user, with extra and the passwords encrypted.
    /// </summary>
    public class UsersRegisterDto
    {
        public string extra { get; set; }
        public string UserEmail { get; set; }
        public string UserName { get; set; }
        public string UserFamily { get; set; }
        public string UserPassWord { get; set; }
        public string ConfirmPassword { get; set; }
        public string UserMobile { get; set; }
    }
}
