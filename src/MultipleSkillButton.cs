#if WINDOWS_PHONE || ANDROID
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Zalvavo.Weapons;


namespace Zalvavo
{
  public class MultipleSkillButton
  {
    private const int RADIUS = 80;
    private List<SkillButton> _buttons = new List<SkillButton>();
    private bool _enable = true;
    private SkillButtonType _type;
    private int _currentIndex;
    private Vector2 _position;
    private Rectangle rect;
    private SkillButton _changeButton;
    private bool _changeButtonEnable;

    public bool IsAnyButtonPress
    {
      get
      {
        return this._buttons[this._currentIndex].IsPress;
      }
    }

    public Vector2 Position
    {
      get
      {
        return this._position;
      }
      set
      {
        this._position = value;
        this.rect = new Rectangle((int) this._position.X - 40, (int) this._position.Y - 40, RADIUS, RADIUS);
      }
    }

    public SkillButtonType Type
    {
      get
      {
        return this._type;
      }
      set
      {
        this._type = value;
      }
    }

    public Rectangle Rect
    {
      get
      {
        return this.rect;
      }
      set
      {
        this.rect = value;
      }
    }

    public List<SkillButton> Buttons
    {
      get
      {
        return this._buttons;
      }
      set
      {
        this._buttons = value;
      }
    }

    public MultipleSkillButton(SkillButtonType type)
    {
      this._type = type;
    }

    public void Initialize()
    {
      if (this._buttons.Count > 1)
        this._changeButtonEnable = true;
      foreach (SkillButton skillButton in this._buttons)
      {
        skillButton.Position = this._position;
        skillButton.Initialize();
        if (!skillButton.IsOneDirect())
          this._changeButtonEnable = true;
      }
      if (!this._changeButtonEnable)
        return;
      this._changeButton = new SkillButton(AllTools.None, SkillButtonTriggerType.Instantly);
      this._changeButton.Position = this._position + Vector2.One * 30f;
      this._changeButton.Scale = 0.7f;
      this._changeButton.Radius = 40;
      this._changeButton.EventHandler += new SkillButton.Event(this.ChangeTool);
    }

    public void CreateButton(GameTool tool)
    {
      SkillButton skillButton;
      if (this._type == SkillButtonType.Jump || this._type == SkillButtonType.ShotBullet)
        skillButton = new SkillButton(tool.Name, tool.SkillButtonTrggerType);
      else
        skillButton = new SkillButton(tool.Name, tool.SkillButtonTrggerType, tool.Direct);
      skillButton.EventHandler += new SkillButton.Event(tool.Act);
      this._buttons.Add(skillButton);
    }

    public void RigsterTool(GameTool tool)
    {
      if (this._type == SkillButtonType.ShotBullet)
      {
        bool flag = true;
        for (int index = 0; index < this._buttons.Count; ++index)
        {
          if (this._buttons[index].ToolName == tool.Name && tool.SkillButtonTrggerType == this._buttons[index].TriggerType)
          {
            this._buttons[index].EventHandler += new SkillButton.Event(tool.Act);
            flag = false;
          }
        }
        if (!flag)
          return;
        this.CreateButton(tool);
      }
      else
      {
        bool flag = true;
        for (int index = 0; index < this._buttons.Count; ++index)
        {
          if (tool.SkillButtonTrggerType == this._buttons[index].TriggerType)
          {
            if (this._type == SkillButtonType.Jump)
            {
              this._buttons[index].EventHandler += new SkillButton.Event(tool.Act);
            }
            else
            {
              this._buttons[index].EnableDirect(tool.Direct);
              this._buttons[index].EventHandler += new SkillButton.Event(tool.Act);
            }
            flag = false;
          }
        }
        if (!flag)
          return;
        this.CreateButton(tool);
      }
    }

    public void RemoveTool(GameTool tool)
    {
      if (this._type == SkillButtonType.ShotBullet)
      {
        for (int index = 0; index < this._buttons.Count; ++index)
        {
          if (this._buttons[index].ToolName == tool.Name && tool.SkillButtonTrggerType == this._buttons[index].TriggerType)
            this._buttons[index].EventHandler -= new SkillButton.Event(tool.Act);
        }
      }
      else
      {
        for (int index = 0; index < this._buttons.Count; ++index)
        {
          if (tool.SkillButtonTrggerType == this._buttons[index].TriggerType)
          {
            if (this._type == SkillButtonType.Jump)
            {
              this._buttons[index].EventHandler -= new SkillButton.Event(tool.Act);
            }
            else
            {
              this._buttons[index].DisableDirect(tool.Direct);
              this._buttons[index].EventHandler -= new SkillButton.Event(tool.Act);
              if (this._buttons[index].IsOneDirect() && (this._buttons.Count < 2 && this._changeButtonEnable))
                this._changeButton.Enable = false;
            }
          }
        }
      }
    }

    public void ChangeTool(Directs d)
    {
      if (this._buttons[this._currentIndex].IsDirect)
      {
        this._buttons[this._currentIndex].NextDirect();
      }
      else
      {
        ++this._currentIndex;
        this._currentIndex %= this._buttons.Count;
      }
    }

    private int IsShotButtonExist(AllTools t)
    {
      for (int index = 0; index < this._buttons.Count; ++index)
      {
        if (this._buttons[index].ToolName == t)
          return index;
      }
      return -1;
    }

    public bool IsInHitBounds(Point tapPoint)
    {
      if (!this.rect.Contains(tapPoint))
        return false;
      return true;
    }

    public void HandleInput(InputState input)
    {
      if (this._changeButtonEnable)
      {
        this._changeButton.HandleInput(input);
        if (this._changeButton.IsPress || !this._buttons[this._currentIndex].Enable)
          return;
        this._buttons[this._currentIndex].HandleInput(input);
      }
      else
      {
        if (!this._buttons[this._currentIndex].Enable)
          return;
        this._buttons[this._currentIndex].HandleInput(input);
      }
    }

    public void Update(GameTime gametime)
    {
      if (!this._buttons[this._currentIndex].IsEventHandlerNuLL())
        return;
      this._buttons[this._currentIndex].Enable = false;
    }

    public void Draw(spriteBatchInterface spriteBatch)
    {
      this._buttons[this._currentIndex].Draw(spriteBatch);
      if (!this._changeButtonEnable)
        return;
      this._changeButton.Draw(spriteBatch);
    }
  }
}
#endif
