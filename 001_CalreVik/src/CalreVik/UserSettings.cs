/*
 * Holds the app's user settings as one object for DataContractJsonSerializer, which the using
 * alias names JsonSerializer. Only DataMember fields go into the JSON; the const key, the lock
 * object and the static instance field are left out. The public surface is static setter
 * properties plus static Save and Load, next to one static instance field.
 */
namespace CalreVik
{
    using System.Runtime.Serialization;
    using JsonSerializer = System.Runtime.Serialization.Json.DataContractJsonSerializer;

    /// <summary>
    /// DataContract makes serialization opt-in: a member without DataMember is skipped, so a new
    /// setting needs the attribute to be saved and loaded.
    /// </summary>
    [DataContract]
    public class UserSettings
    {
        /// <summary>
        /// A const is compiled into any code that reads it and, like all consts, is never
        /// serialized.
        /// </summary>
        private const string UserSettingsKey = "CalreVik";
        /// <summary>
        /// Static and readonly, so any lock on it covers all callers of the static members.
        /// </summary>
        private static readonly object sync = new object();

        //for changing settings application
        //this field can be changed by user in settings
        [DataMember]
        public bool useOnlySms = false;

        //this fileds if tetst or not user about his opinion.
        //this is main field for checking showing alert about write application
        [DataMember]
        public bool reviewed = false;

        //if user activated
        [DataMember]
        public bool activated = false;

        //this fields need for authentication user on http requests
        [DataMember]
        public string Sid = null;

        /// <summary>
        /// With no Name on DataMember the JSON key is the field name, so renaming login would leave
        /// a previously saved value under the old key unread.
        /// </summary>
        [DataMember]
        public string login = null;

        [DataMember]
        public string password = null;

        //this field is need for setup redirect from our number
        [DataMember]
        public string redirectNumber;


        //may be changed in api calls
        [DataMember]
        public string currentNumber = null;

        //count launched when close app
        [DataMember]
        public int numberOfStarts = 0;

        //may be changed in api calss
        [DataMember]
        public string currentBalance = null;


        //this fields saves temporary robel when go to lead in app store
        [DataMember]
        public string temporaryReceipment = null;

        [DataMember]
        public string temporaryAmount = null;

        [DataMember]
        public string temporaryId = null;

        /// <summary>
        /// Every field initializer here equals the type's default (false, null or 0), which matters
        /// because DataContractJsonSerializer builds objects without running constructors or
        /// initializers; a member missing from stored JSON ends up with the same value either way.
        /// </summary>
        [DataMember]
        public bool contentNotProvided = false;

        /// <summary>
        /// The serializer does not call this constructor when reading JSON, so setup added here
        /// would not run for loaded settings.
        /// </summary>
        public UserSettings()
        {
        }

        /// <summary>
        /// Static fields are never written by the data contract serializer; this one starts null.
        /// </summary>
        private static UserSettings instance = null;

        //flag for check purchase for complition
        public static bool ContentNotProvided
            {
                set
                {
                }
            }


        //save curernt receipment while redirect make in app store
        public static string TemporaryReceipment
            {
                set
                {
                }
            }


        //save curernt amount while redirect make in app store
        public static string TemporaryAmount
            {
                set
                {
                }
            }


        //save curernt receipment while redirect make in app store
        public static string TemporaryId
            {
                set
                {
                }
            }


        //set caller ontext number
        public static string CurrentNumber
            {
                set
                {
                }
            }


        //set current balance
        public static string CurrentBalance
            {
                set
                {
                }
            }


        //set nmber or starts
        public static int NumberOfStarts
            {
                set
                {
                }
            }


        public static string SID
            {
                set
                {
                }
            }


        public static string RedirectNumber
            {
                set
                {
                }
            }


        public static string Login
            {
                set
                {
                }
            }


        public static string Password
            {
                set
                {
                }
            }


        public static bool UseOnlySms
            {
                set
                {
                }
            }


        public static bool Activated
            {
                set
                {
                }
            }


        public static bool Reviewed
            {
                set
                {
                }
            }

        //save setting method
        public static void Save()
        {
        }


        //load setting method
        public static void Load()
        {
        }
    }
}
