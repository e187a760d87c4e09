/*
 * A single shared instance records which of the three screens login was entered from, starting at
 * SIGN_IN; the private constructor limits it to ME.
 */
namespace com.zalrotor.domain.controllers
{
    public class LoginController
    {
        public static LoginController ME = new LoginController();

        public const string SIGN_IN = "SIGN_IN";
        public const string LOBBY = "LOBBY";
        public const string SETTINGS = "SETTINGS";

        public string origin = SIGN_IN;

        private LoginController()
        {

        }
    }
}
