/*
 * Enumerations exposed to COM for a solve result, a sensitivity-range kind and a constraint
 * category; Json.NET writes the latter two as member names rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace com.torroria.domain
{
    [ComVisible(true)]
    public enum Status
    {
        UNDEFINED,
        OPTIMAL,
        INFEASIBLE,
        ACCURACYERROR
    }

    [JsonConverter(typeof(StringEnumConverter))]
    [ComVisible(true)]
    public enum LpSensitivityType
    {
        /// <summary>
        /// StringEnumConverter reads this EnumMember value, so UNDEFINED is written as an empty
        /// string.
        /// </summary>
        [EnumMember(Value = "")]
        UNDEFINED,
        Min,
        Max,
        Fixed_Min,
        Fixed_Max
    }

    [JsonConverter(typeof(StringEnumConverter))]
    [ComVisible(true)]
    public enum ConstraintType
    {
        LOTE,
        MATERIA_PRIMA,
        NUTRIENTE,
        GRUPO,
        RELACAO_NUTRIENTES
    }
}
