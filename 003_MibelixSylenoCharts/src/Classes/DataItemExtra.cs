/*
 * Holds one string key and one string value for the extra-data container.
 */
namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// Extern_ExtraData.
    /// </summary>
    public class DataItemExtra
    {
        public string key { get; set; }
        public string value { get; set; }

        public DataItemExtra()
        { }
    }
}
