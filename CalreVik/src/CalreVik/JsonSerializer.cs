/*
 * JsonSerializer has only a private constructor, so no code outside the class can create one.
 */
namespace CalreVik
{
    using System.Runtime.Serialization.Json;

    /// <summary>
    /// Using for serializing messages
    /// </summary>
    public class JsonSerializer
    {

        private JsonSerializer()
        {
        }

      
    }

}
