/*
 * Describes an available release and round-trips it through XML text, with ToString producing the
 * form FromString reads back.
 */
namespace Sydano.Utils
{
    public class SydanoUpdateInfoModel
    {
        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string ReleaseDate { get; set; }

        public string ProductLocation { get; set; }

        public override string ToString()
        {
            return Serializer.Serialize(this);
        }

        public static SydanoUpdateInfoModel FromString(string str)
        {
            return Serializer.Deserialize(str);
        }

        /// <summary>
        /// One serializer instance is shared by all calls.
        /// </summary>
        private static readonly DefaultVariablesSerializer<SydanoUpdateInfoModel> Serializer = new DefaultVariablesSerializer<SydanoUpdateInfoModel>();
    }
}
