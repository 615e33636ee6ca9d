/*
 * Holds the list of collaging tool records read from JSON, where the property is named Tools
 * rather than CollagingTools.
 */
using Zalvavo.Weapons;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalvavo.CollageSquare
{
    public class SquareInformation
    {
        [JsonProperty(PropertyName = "Tools")]
        public List<CollagingToolInformation> CollagingTools { get; set; }
    }
}
