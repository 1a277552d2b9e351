// Stand-in for the maker's licence library softworkz.DNA, which can't be had.
// It always refuses: validation answers "not activated", activation, trial and
// query answer an error code, parameters are empty. No key or setting passes it.
namespace softworkz
{
    public static class DNA
    {
        public const int ERR_NOT_ACTIVATED = 3;
        public const int ERR_NO_LICENCE_SERVER = 5;

        // There is no licence store to point at: the path is not kept.
        public static void DNA_SetCDMPathName(string pathName)
        {
        }

        public static int DNA_Validate(string productKey)
        {
            return ERR_NOT_ACTIVATED;
        }

        public static int DNA_Query(string productKey, string activationCode)
        {
            return ERR_NO_LICENCE_SERVER;
        }

        public static int DNA_Activate(string productKey, string activationCode, string password, string email)
        {
            return ERR_NO_LICENCE_SERVER;
        }

        public static int DNA_EvaluateNow(string productKey)
        {
            return ERR_NO_LICENCE_SERVER;
        }

        public static string DNA_Param(string name)
        {
            return "";
        }

        public static string DNA_Error(int code)
        {
            switch (code)
            {
                case 0: return "Success";
                case ERR_NOT_ACTIVATED: return "This product has not been activated";
                case ERR_NO_LICENCE_SERVER: return "The licence server could not be reached";
                default: return "Licence error " + code;
            }
        }
    }
}
