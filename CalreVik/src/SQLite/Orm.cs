/*
 * A static class in the SQLite namespace holding a single default string length constant.
 */
namespace SQLite
{
    public static class Orm
    {
        /// <summary>
        /// A const is copied into calling code at compile time, so changing 140 only takes effect
        /// in code rebuilt against it.
        /// </summary>
        public const int DefaultMaxStringLength = 140;
    }
}
