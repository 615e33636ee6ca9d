/*
 * Plain data carrier for one player's saved state, filled by Player.SerializeState and read back
 * by Player.DeserializeState; the JsonProperty attributes fix the Newtonsoft.Json key names, with
 * Squares stored under the key SquareInformation.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using Zalvavo.CollageSquare;

namespace Zalvavo.GamePlayer
{
  public class PlayerAllInformation
  {
    [JsonProperty(PropertyName = "SquareInformation")]
    public List<SquareInformation> Squares { get; set; }

    [JsonProperty(PropertyName = "SelectTaskIndex")]
    public int SelectTaskIndex { get; set; }

    [JsonProperty(PropertyName = "SelectRobotIndex")]
    public int SelectRobotIndex { get; set; }

    /// <summary>
    /// These lists mirror the Player fields of the same names and are read back by index, so their
    /// order must match the task and inventory table shapes.
    /// </summary>
    [JsonProperty(PropertyName = "LevelNumberList")]
    public List<int> LevelNumberList { get; set; }

    [JsonProperty(PropertyName = "NumberOfTools")]
    public List<List<int>> NumberOfTools { get; set; }

    [JsonProperty(PropertyName = "NumberOfMaterials")]
    public List<List<int>> NumberOfMaterials { get; set; }

    [JsonProperty(PropertyName = "GuideStep")]
    public int GuideStep { get; set; }

    [JsonProperty(PropertyName = "LevelIsGettedAwardList")]
    public List<bool> LevelIsGettedAwardList { get; set; }
  }
}
