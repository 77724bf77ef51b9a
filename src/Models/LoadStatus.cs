/*
 * The three load choices for an add-in. JSON stores them by member name, such as "Load", and
 * Description gives the display text.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace AdminManagerDB.Models
{
    [JsonConverter(typeof(JsonStringEnumConverter<LoadStatus>))]
    public enum LoadStatus
    {
        [Description("User defined")]
        UserDefined,
        [Description("Load")]
        Load,
        [Description("Do not load")]
        DoNotLoad
    }
}
