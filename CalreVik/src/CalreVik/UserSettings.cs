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
                get { return Instance.contentNotProvided; }
                set
                {
                    Instance.contentNotProvided = value;
                }
            }


        //save curernt receipment while redirect make in app store
        public static string TemporaryReceipment
            {
                get { return Instance.temporaryReceipment; }
                set
                {
                    Instance.temporaryReceipment = value;
                }
            }


        //save curernt amount while redirect make in app store
        public static string TemporaryAmount
            {
                get { return Instance.temporaryAmount; }
                set
                {
                    Instance.temporaryAmount = value;
                }
            }


        //save curernt receipment while redirect make in app store
        public static string TemporaryId
            {
                get { return Instance.temporaryId; }
                set
                {
                    Instance.temporaryId = value;
                }
            }


        //set caller ontext number
        public static string CurrentNumber
            {
                get { return Instance.currentNumber; }
                set
                {
                    Instance.currentNumber = value;
                }
            }


        //set current balance
        public static string CurrentBalance
            {
                get { return Instance.currentBalance; }
                set
                {
                    Instance.currentBalance = value;
                }
            }


        //set nmber or starts
        public static int NumberOfStarts
            {
                get { return Instance.numberOfStarts; }
                set
                {
                    Instance.numberOfStarts = value;
                }
            }


        public static string SID
            {
                get { return Instance.Sid; }
                set
                {
                    Instance.Sid = value;
                }
            }


        public static string RedirectNumber
            {
                get { return Instance.redirectNumber; }
                set
                {
                    Instance.redirectNumber = value;
                }
            }


        public static string Login
            {
                get { return Instance.login; }
                set
                {
                    Instance.login = value;
                }
            }


        public static string Password
            {
                get { return Instance.password; }
                set
                {
                    Instance.password = value;
                }
            }


        public static bool UseOnlySms
            {
                get { return Instance.useOnlySms; }
                set
                {
                    Instance.useOnlySms = value;
                }
            }


        public static bool Activated
            {
                get { return Instance.activated; }
                set
                {
                    Instance.activated = value;
                }
            }


        public static bool Reviewed
            {
                get { return Instance.reviewed; }
                set
                {
                    Instance.reviewed = value;
                }
            }

        /// <summary>
        /// The settings in use: loaded from NSUserDefaults on first use.
        /// </summary>
        private static UserSettings Instance
        {
            get
            {
                lock (sync)
                {
                    if (instance == null)
                        Load();
                    return instance;
                }
            }
        }

        //save setting method
        public static void Save()
        {
            lock (sync)
            {
                using (var stream = new System.IO.MemoryStream())
                {
                    new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(UserSettings)).WriteObject(stream, Instance);
                    MonoTouch.Foundation.NSUserDefaults.StandardUserDefaults.SetString(System.Text.Encoding.UTF8.GetString(stream.ToArray()), UserSettingsKey);
                    MonoTouch.Foundation.NSUserDefaults.StandardUserDefaults.Synchronize();
                }
            }
        }


        //load setting method
        public static void Load()
        {
            lock (sync)
            {
                string json = MonoTouch.Foundation.NSUserDefaults.StandardUserDefaults.StringForKey(UserSettingsKey);
                instance = null;
                if (!string.IsNullOrEmpty(json))
                {
                    using (var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(json)))
                    {
                        instance = (UserSettings)new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(UserSettings)).ReadObject(stream);
                    }
                }
                if (instance == null)
                    instance = new UserSettings();
            }
        }
    }
}
