/*
 * Holds a player's persistent progress: three robots and the selected one, per-pattern level
 * progress, per-task award flags, and jagged tool and material counts. The constructor sizes every
 * list from the ToolInformation, MaterialInformation and TaskManager tables, so all later indexing
 * assumes those shapes. A new game runs Initialize for starting values. A saved game goes through
 * DeserializeState, which rebuilds each robot's square and adds the saved counts. SerializeState
 * produces the matching PlayerAllInformation snapshot, and OpenNextLevel advances progress and
 * moves the guide step.
 */
using System.Collections.Generic;
using System.IO;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;
using Zalvavo.CollageSquare;
using Zalvavo.Weapons;
using Zalvavo;
using Newtonsoft.Json;
using FarseerPhysics.Dynamics;

namespace Zalvavo.GamePlayer
{
  public class Player
  {
    /// <summary>
    /// Three robots created in the constructor; DeserializeState writes saved squares into them by
    /// position.
    /// </summary>
    private List<Robot> _robots;
    private int _selectRobotIndex;
    private int _money;
    private int _selectTaskIndex = 1;
    /// <summary>
    /// Progress per task pattern, one entry per TaskManager.TaskNumberList item; zero marks a
    /// pattern not yet opened, which is how OpenNextLevel and GetFogNumber read it.
    /// </summary>
    private List<int> _levelNumberList = new List<int>();
    /// <summary>
    /// Award flags indexed by overall task number across all patterns, sized by
    /// TaskManager.GetToatalNumberOfTask.
    /// </summary>
    private List<bool> _levelIsGettedAwardList = new List<bool>();
    /// <summary>
    /// Counts indexed [list][position] and shaped by ToolInformation.NumberOfToolInToolList;
    /// _numberOfMaterials follows MaterialInformation the same way.
    /// </summary>
    private List<List<int>> _numberOfTools = new List<List<int>>();
    private List<List<int>> _numberOfMaterials = new List<List<int>>();
    private bool _isEverPlay;
    /// <summary>
    /// Stays -1 until Initialize, DebugMode or a load sets it.
    /// </summary>
    private int _guideStep = -1;

    public bool IsEverPlay
    {
      get
      {
        return this._isEverPlay;
      }
    }

    public int GuideStep
    {
      get
      {
        return this._guideStep;
      }
      set
      {
        this._guideStep = value;
      }
    }

    public List<Robot> Robots
    {
      get
      {
        return this._robots;
      }
      set
      {
        this._robots = value;
      }
    }

    public List<int> LevelNumberList
    {
      get
      {
        return this._levelNumberList;
      }
    }

    public int SelectTaskIndex
    {
      get
      {
        return this._selectTaskIndex;
      }
      set
      {
        this._selectTaskIndex = value;
      }
    }

    public int SelectRobotIndex
    {
      get
      {
        return this._selectRobotIndex;
      }
      set
      {
        this._selectRobotIndex = value;
      }
    }

    public Player()
    {
      this._robots = new List<Robot>();
      this._robots.Add(new Robot());
      this._robots.Add(new Robot());
      this._robots.Add(new Robot());
      // The Init calls come before the loops, which read ToolListNumber, MaterialListNumber and
      // the per-list sizes.
      ToolInformation.Init();
      MaterialInformation.Init();
      for (int index1 = 0; index1 < ToolInformation.ToolListNumber; ++index1)
      {
        this._numberOfTools.Add(new List<int>());
        for (int index2 = 0; index2 < ToolInformation.NumberOfToolInToolList[index1]; ++index2)
          this._numberOfTools[index1].Add(0);
      }
      for (int index1 = 0; index1 < MaterialInformation.MaterialListNumber; ++index1)
      {
        this._numberOfMaterials.Add(new List<int>());
        for (int index2 = 0; index2 < MaterialInformation.NumberOfMaterialInMaterialList[index1]; ++index2)
          this._numberOfMaterials[index1].Add(0);
      }
      for (int index = 0; index < TaskManager.TaskNumberList.Count; ++index)
        this._levelNumberList.Add(0);
      for (int index = 0; index < TaskManager.GetToatalNumberOfTask(); ++index)
        this._levelIsGettedAwardList.Add(false);
    }

    /// <summary>
    /// Advances only when taskIndex equals the pattern's current progress, so replaying an earlier
    /// task returns false and changes nothing. If progress already equals the pattern's task count
    /// and the next pattern is still zero, the next pattern opens at 1. Example with
    /// TaskNumberList[0] = 6: OpenNextLevel(0, 6) moves pattern 1 from 0 to 1 and pattern 0 to 7.
    /// </summary>
    public bool OpenNextLevel(int taskPatternIndex, int taskIndex)
    {
      if (this._levelNumberList[taskPatternIndex] == taskIndex)
      {
        if (this._levelNumberList[taskPatternIndex] == TaskManager.TaskNumberList[taskPatternIndex] && (this._levelNumberList.Count > taskPatternIndex + 1 && this._levelNumberList[taskPatternIndex + 1] == 0))
        {
          List<int> list = this._levelNumberList;
          int index = taskPatternIndex + 1;
          list[index] = list[index] + 1;
        }
        List<int> list1 = this._levelNumberList;
        int index1 = taskPatternIndex;
        list1[index1] = list1[index1] + 1;
        // Guide steps follow first-pattern progress: reaching 2, 3 and 4 sets GuideStep to 1, 4
        // and 7.
        if (taskPatternIndex == 0 && this._levelNumberList[taskPatternIndex] == 2)
          this.GuideStep = 1;
        if (taskPatternIndex == 0 && this._levelNumberList[taskPatternIndex] == 3)
          this.GuideStep = 4;
        if (taskPatternIndex == 0 && this._levelNumberList[taskPatternIndex] == 4)
          this.GuideStep = 7;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Creates the robot at _selectRobotIndex in the given world and managers and returns that same
    /// instance.
    /// </summary>
    public Robot CreateSelectedRobot(World world, BulletManager bulletManager, ExplosionManager explosionManager)
    {
      this._robots[this._selectRobotIndex].Create(world, bulletManager, explosionManager);
      return this._robots[this._selectRobotIndex];
    }

    /// <summary>
    /// Resets the selection to robot 0 before producing, so only the first robot's square is built
    /// here.
    /// </summary>
    public void ProduceRobot()
    {
      this._selectRobotIndex = 0;
      this._robots[0].Square.ProduceRobot();
    }

    public void AddMoney(int amount)
    {
      this._money += amount;
    }

    public void AddMaterial(AllMaterials material)
    {
      List<int> list = this._numberOfMaterials[MaterialInformation.GetMaterialListNumber(material)];
      int index = MaterialInformation.GetNumberInMaterialList(material);
      list[index] = list[index] + 1;
    }

    /// <summary>
    /// Negative numbers are ignored and zero changes nothing; neither overload has an upper limit.
    /// </summary>
    public void AddMaterial(AllMaterials material, int number)
    {
      if (number < 0)
        return;
      List<int> list = this._numberOfMaterials[MaterialInformation.GetMaterialListNumber(material)];
      int index = MaterialInformation.GetNumberInMaterialList(material);
      list[index] = list[index] + number;
    }

    public void AddTool(AllTools tool)
    {
      List<int> list = this._numberOfTools[ToolInformation.GetToolListNumber(tool)];
      int index = ToolInformation.GetNumberInToolList(tool);
      list[index] = list[index] + 1;
    }

    public void AddTool(AllTools tool, int number)
    {
      if (number < 0)
        return;
      List<int> list = this._numberOfTools[ToolInformation.GetToolListNumber(tool)];
      int index = ToolInformation.GetNumberInToolList(tool);
      list[index] = list[index] + number;
    }

    /// <summary>
    /// Removes one unit, doing nothing when the count is already zero or below.
    /// </summary>
    public void CostMaterial(AllMaterials material)
    {
      if (this._numberOfMaterials[MaterialInformation.GetMaterialListNumber(material)][MaterialInformation.GetNumberInMaterialList(material)] <= 0)
        return;
      List<int> list = this._numberOfMaterials[MaterialInformation.GetMaterialListNumber(material)];
      int index = MaterialInformation.GetNumberInMaterialList(material);
      list[index] = list[index] - 1;
    }

    /// <summary>
    /// Clamps at zero instead of going negative: with a count of 3, costing 5 leaves 0, and costing
    /// exactly 3 also reaches 0 through the else branch.
    /// </summary>
    public void CostMaterial(AllMaterials material, int number)
    {
      if (this._numberOfMaterials[MaterialInformation.GetMaterialListNumber(material)][MaterialInformation.GetNumberInMaterialList(material)] > number)
      {
        List<int> list = this._numberOfMaterials[MaterialInformation.GetMaterialListNumber(material)];
        int index = MaterialInformation.GetNumberInMaterialList(material);
        list[index] = list[index] - number;
      }
      else
        this._numberOfMaterials[MaterialInformation.GetMaterialListNumber(material)][MaterialInformation.GetNumberInMaterialList(material)] = 0;
    }

    /// <summary>
    /// Raw access by list and position; indexes outside the table shapes throw from the List
    /// indexer.
    /// </summary>
    public int GetNumberOfTool(int listIndex, int index)
    {
      return this._numberOfTools[listIndex][index];
    }

    public int GetNumberOfMaterial(int listIndex, int index)
    {
      return this._numberOfMaterials[listIndex][index];
    }

    public int GetNumberOfMaterial(AllMaterials material)
    {
      return this._numberOfMaterials[MaterialInformation.GetMaterialListNumber(material)][MaterialInformation.GetNumberInMaterialList(material)];
    }

    public bool IsGettedAward(int taskNumber)
    {
      return this._levelIsGettedAwardList[taskNumber];
    }

    public void GettedAward(int taskNumber)
    {
      this._levelIsGettedAwardList[taskNumber] = true;
    }

    /// <summary>
    /// Counts opened patterns and subtracts one, so progress [6, 1, 0] gives 1; with nothing opened
    /// the result is -1.
    /// </summary>
    public int GetFogNumber()
    {
      int num = 0;
      for (int index = 0; index < this._levelNumberList.Count; ++index)
      {
        if (this._levelNumberList[index] != 0)
          ++num;
      }
      return num - 1;
    }

    /// <summary>
    /// Overwrites state with a fixed setup: the first two patterns at 6, the first award taken, one
    /// of tool [0][0] and ten of most others. It writes tool list 1 up to position 8, so that list
    /// needs at least nine entries. IsEverPlay is left false.
    /// </summary>
    public void DebugMode()
    {
      this._levelNumberList[0] = 6;
      this._levelNumberList[1] = 6;
      this._levelIsGettedAwardList[0] = true;
      this._numberOfTools[0][0] = 1;
      this._numberOfTools[0][1] = 10;
      this._numberOfTools[0][2] = 10;
      this._numberOfTools[0][3] = 10;
      this._numberOfTools[0][4] = 10;
      this._numberOfTools[0][5] = 10;
      this._numberOfTools[1][0] = 10;
      this._numberOfTools[1][1] = 10;
      this._numberOfTools[1][2] = 10;
      this._numberOfTools[1][3] = 10;
      this._numberOfTools[1][4] = 10;
      this._numberOfTools[1][5] = 10;
      this._numberOfTools[1][6] = 10;
      this._numberOfTools[1][7] = 10;
      this._numberOfTools[1][8] = 10;
      this._numberOfTools[2][0] = 10;
      this._guideStep = 0;
      this._selectRobotIndex = 0;
      this._selectTaskIndex = 1;
      this._isEverPlay = false;
    }

    /// <summary>
    /// Starting values for a new game: robot 0 and task 1 selected, one each of tools [0][0] and
    /// [0][1], the first pattern opened at 1, and the guide at step 0. Only this code sets
    /// IsEverPlay to true.
    /// </summary>
    public void Initialize()
    {
      this._selectRobotIndex = 0;
      this._selectTaskIndex = 1;
      this._numberOfTools[0][0] = 1;
      this._numberOfTools[0][1] = 1;
      this._levelNumberList[0] = 1;
      this.ProduceRobot();
      this.GuideStep = 0;
      this._isEverPlay = true;
    }

    /// <summary>
    /// Builds a snapshot from new lists, so later changes to the player do not alter it. Each
    /// robot's square is saved as the position, name and direction of every tool it holds.
    /// </summary>
    public PlayerAllInformation SerializeState()
    {
      PlayerAllInformation playerAllInformation = new PlayerAllInformation();
      playerAllInformation.Squares = new List<SquareInformation>();
      SquareInformation squareInformation;
      List<CollagingToolInformation> toolInformationList;
      CollagingToolInformation toolInformation;
      foreach (Robot index1 in this._robots)
      {
        squareInformation = new SquareInformation();
        squareInformation.CollagingTools = new List<CollagingToolInformation>();

        toolInformationList = squareInformation.CollagingTools;
        foreach (CollagingTool index2 in index1.Square.ToolList)
        {
          toolInformation = new CollagingToolInformation();
          toolInformation.X = index2.X;
          toolInformation.Y = index2.Y;
          toolInformation.Type = index2.Name;
          toolInformation.Direct = index2.Direct;
          toolInformationList.Add(toolInformation);
        }
        playerAllInformation.Squares.Add(squareInformation);
      }
      playerAllInformation.SelectRobotIndex = this.SelectRobotIndex;
      playerAllInformation.SelectTaskIndex = this.SelectTaskIndex;
      playerAllInformation.LevelNumberList = new List<int>();
      for (int index = 0; index < this._levelNumberList.Count; ++index)
      {
        playerAllInformation.LevelNumberList.Add(0);
        playerAllInformation.LevelNumberList[index] = this._levelNumberList[index];
      }
      playerAllInformation.NumberOfTools = new List<List<int>>();
      // Sizes come from the ToolInformation and MaterialInformation tables, not from the player's
      // own lists, so both must agree.
      for (int index1 = 0; index1 < ToolInformation.ToolListNumber; ++index1)
      {
        playerAllInformation.NumberOfTools.Add(new List<int>());
        for (int index2 = 0; index2 < ToolInformation.NumberOfToolInToolList[index1]; ++index2)
          playerAllInformation.NumberOfTools[index1].Add(this._numberOfTools[index1][index2]);
      }
      playerAllInformation.NumberOfMaterials = new List<List<int>>();
      for (int index1 = 0; index1 < MaterialInformation.MaterialListNumber; ++index1)
      {
        playerAllInformation.NumberOfMaterials.Add(new List<int>());
        for (int index2 = 0; index2 < MaterialInformation.NumberOfMaterialInMaterialList[index1]; ++index2)
          playerAllInformation.NumberOfMaterials[index1].Add(this._numberOfMaterials[index1][index2]);
      }
      playerAllInformation.GuideStep = this.GuideStep;
      playerAllInformation.LevelIsGettedAwardList = new List<bool>();
      playerAllInformation.LevelIsGettedAwardList.AddRange((IEnumerable<bool>) this._levelIsGettedAwardList);
      return playerAllInformation;
    }

    /// <summary>
    /// Clears IsEverPlay and treats a null square list as empty. Squares are restored by position
    /// into _robots, so a save can hold at most three.
    /// </summary>
    public void DeserializeState(PlayerAllInformation playerAllInformation)
    {
      this._isEverPlay = false;
      if (playerAllInformation.Squares == null)
        playerAllInformation.Squares = new List<SquareInformation>();
      int index = 0;
      foreach (SquareInformation square in playerAllInformation.Squares)
      {
        // Each saved tool is rebuilt by the factory, set as the square's Hint and added with
        // ProduceBuff and DetectAndAddHintToolToBoxes. The finished square is wrapped in a new
        // Square before replacing the robot's.
        Square square1 = new Square();
        CollagingToolFactory toolFactory = new CollagingToolFactory();
        if (square.CollagingTools != null)
        {
          foreach (CollagingToolInformation toolInformation in square.CollagingTools)
          {
            CollagingTool collagingTool = toolFactory.Produce(toolInformation.Type, toolInformation.Direct);
            collagingTool.X = toolInformation.X;
            collagingTool.Y = toolInformation.Y;
            square1.Hint = collagingTool;
            square1.ProduceBuff(-1, square1.Hint);
            square1.DetectAndAddHintToolToBoxes(PutIn.PartialBrute, false);
          }
        }
        this._robots[index].Square = new Square(square1, true);
        ++index;
      }
      this.SelectTaskIndex = playerAllInformation.SelectTaskIndex;
      this.SelectRobotIndex = playerAllInformation.SelectRobotIndex;
      for (int index1 = 0; index1 < playerAllInformation.LevelNumberList.Count; ++index1)
      {
        this._levelNumberList[index1] = playerAllInformation.LevelNumberList[index1];
        // A saved zero for the first pattern becomes 1, keeping it open even in an empty save.
        if (index1 == 0 && this._levelNumberList[index1] == 0)
          this._levelNumberList[index1] = 1;
      }
      // Counts go through AddTool and AddMaterial, so saved values add to the current ones and
      // negatives are skipped; on a freshly constructed player the result equals the save.
      for (int index1 = 0; index1 < playerAllInformation.NumberOfTools.Count; ++index1)
      {
        for (int index2 = 0; index2 < playerAllInformation.NumberOfTools[index1].Count; ++index2)
          this.AddTool(ToolInformation.GetToolEnumNumber(index1, index2), playerAllInformation.NumberOfTools[index1][index2]);
      }
      for (int index1 = 0; index1 < playerAllInformation.NumberOfMaterials.Count; ++index1)
      {
        for (int index2 = 0; index2 < playerAllInformation.NumberOfMaterials[index1].Count; ++index2)
          this.AddMaterial(MaterialInformation.GetMaterialEnumNumber(index1, index2), playerAllInformation.NumberOfMaterials[index1][index2]);
      }
      this.GuideStep = playerAllInformation.GuideStep;
      // Only as many award flags as the save holds are copied; later tasks keep their current
      // flags.
      for (int index1 = 0; index1 < playerAllInformation.LevelIsGettedAwardList.Count; ++index1)
        this._levelIsGettedAwardList[index1] = playerAllInformation.LevelIsGettedAwardList[index1];
    }
  }
}
