/*
 * Builds and drives the on-screen controls: two left/right ControlButtons plus MultipleSkillButton
 * groups, one group per SkillButtonType. Tools arrive through CreateButton, which groups them by
 * type and hooks mobile devices to the direction buttons. Initialize must then run once to sort
 * the groups and place each on a fixed slot. Each frame Input, Update and Draw forward to every
 * group and then to the direction buttons. Input also raises ShakeHandler on a shake. RemoveInput
 * undoes a tool's registrations.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Zalvavo.Weapons;
using Zalvavo;

namespace Zalvavo.GamePlayer
{
  public class Hud
  {
    private List<MultipleSkillButton> _multipleButtons = new List<MultipleSkillButton>();
    private int _currentShotButtonIndex = -1;
    private bool _isPress;
    private Vector2 _originalPos;
    private TouchLocation _prelocation;
    private ControlButton _leftButton;
    private ControlButton _rightButton;
    private Hud.Shake _shakeHandler;
    /// <summary>
    /// Ten fixed screen slots filled by the constructor, five per row from right to left;
    /// Initialize gives slot i to the i-th sorted group, so more than ten groups would run past the
    /// array.
    /// </summary>
    private Vector2[] _buttonPos = new Vector2[10];

    /// <summary>
    /// Subscribers are merged with a compare-and-swap loop instead of a lock: if another thread
    /// replaced the delegate between the read and the swap, CompareExchange returns the newer value
    /// and the loop retries against it.
    /// </summary>
    public event Hud.Shake ShakeHandler
    {
      add
      {
        Hud.Shake shake1 = this._shakeHandler;
        Hud.Shake shake2;
        do
        {
          shake2 = shake1;
          Hud.Shake shake3 = (Hud.Shake) Delegate.Combine((Delegate) shake2, (Delegate) value);
          shake1 = Interlocked.CompareExchange<Hud.Shake>(ref this._shakeHandler, shake3, shake2);
        }
        while (shake1 != shake2);
      }
      // Same retry loop as add, using Delegate.Remove.
      remove
      {
        Hud.Shake shake1 = this._shakeHandler;
        Hud.Shake shake2;
        do
        {
          shake2 = shake1;
          Hud.Shake shake3 = (Hud.Shake) Delegate.Remove((Delegate) shake2, (Delegate) value);
          shake1 = Interlocked.CompareExchange<Hud.Shake>(ref this._shakeHandler, shake3, shake2);
        }
        while (shake1 != shake2);
      }
    }

    public ControlButton LeftButton
    {
      get
      {
        return this._leftButton;
      }
      set
      {
        this._leftButton = value;
      }
    }

    public ControlButton RightButton
    {
      get
      {
        return this._rightButton;
      }
      set
      {
        this._rightButton = value;
      }
    }

    /// <summary>
    /// True when the current button of any group, or either direction button, is held.
    /// </summary>
    public bool IsAnyButtonPress
    {
      get
      {
        foreach (MultipleSkillButton multipleSkillButton in this._multipleButtons)
        {
          if (multipleSkillButton.IsAnyButtonPress)
            return true;
        }
        return this._leftButton.IsPress || this._rightButton.IsPress;
      }
    }

    public Hud()
    {
      this._leftButton = new ControlButton(Directs.Left);
      this._rightButton = new ControlButton(Directs.Right);
      this._leftButton.SetTexture(Art.LeftButton);
      this._rightButton.SetTexture(Art.RightButton);
      this._rightButton.Position = new Vector2(170f, 393f);
      this._leftButton.Position = new Vector2(70f, 393f);
      // A slot's column is index % 5 and its row is index / 5: index 0 gives (700, 400), index 4
      // gives (300, 400), and index 5 wraps to (700, 300).
      for (int index = 0; index < 10; ++index)
        this._buttonPos[index] = new Vector2((float) (700 - index % 5 * 100), (float) (400 - index / 5 * 100));
    }

    /// <summary>
    /// Call after every CreateButton, since groups added later get no position and no Initialize;
    /// sorting first makes slot order follow SkillButtonType order rather than insertion order.
    /// </summary>
    public void Initialize()
    {
      this._multipleButtons.Sort(new Comparison<MultipleSkillButton>(this.SortMethod));
      for (int index = 0; index < this._multipleButtons.Count; ++index)
      {
        this._multipleButtons[index].Position = this._buttonPos[index];
        this._multipleButtons[index].Initialize();
      }
    }

    /// <summary>
    /// Returns false and registers nothing when the type is None. Otherwise the tool joins the
    /// group of its type or starts one, and a mobile device also gets Move on both direction
    /// buttons.
    /// </summary>
    public bool CreateButton(GameTool tool)
    {
      if (tool.SkillButtonType == SkillButtonType.None)
        return false;
      if (tool.IsMobileDevice)
      {
        GameMobileDevice gameMobileDevice = (GameMobileDevice) tool;
        this._leftButton.EventHandler += new ControlButton.Event(gameMobileDevice.Move);
        this._rightButton.EventHandler += new ControlButton.Event(gameMobileDevice.Move);
      }
      int index = this.IsButtonTypeExist(tool.SkillButtonType);
      if (index != -1)
      {
        this._multipleButtons[index].RigsterTool(tool);
      }
      else
      {
        MultipleSkillButton multipleSkillButton = new MultipleSkillButton(tool.SkillButtonType);
        multipleSkillButton.CreateButton(tool);
        this._multipleButtons.Add(multipleSkillButton);
      }
      return true;
    }

    /// <summary>
    /// A wheel that reports not normal has its mobile device removed from the Jump group. Other
    /// tools leave the group of their own type, and a type with no group is ignored.
    /// </summary>
    public void RemoveInput(GameTool tool)
    {
      if (tool.IsMobileDevice)
      {
        GameMobileDevice gameMobileDevice = (GameMobileDevice) tool;
        this._leftButton.EventHandler -= new ControlButton.Event(gameMobileDevice.Move);
        this._rightButton.EventHandler -= new ControlButton.Event(gameMobileDevice.Move);
      }
      if (tool.Name == AllTools.Wheel)
      {
        GameWheel gameWheel = (GameWheel) tool;
        if (!gameWheel.IsNormal())
        {
          int index = this.IsButtonTypeExist(SkillButtonType.Jump);
          if (index != -1)
            this._multipleButtons[index].RemoveTool(gameWheel.MobileDevice);
        }
      }
      else
      {
        int index = this.IsButtonTypeExist(tool.SkillButtonType);
        if (index == -1)
          return;
        this._multipleButtons[index].RemoveTool(tool);
      }
    }

    private int IsButtonTypeExist(SkillButtonType type)
    {
      for (int index = 0; index < this._multipleButtons.Count; ++index)
      {
        if (this._multipleButtons[index].Type == type)
          return index;
      }
      return -1;
    }

    public int SortMethod(MultipleSkillButton m1, MultipleSkillButton m2)
    {
      if (m1.Type >= m2.Type)
        return 1;
      return -1;
    }

    public bool IsInHitBounds(Rectangle rect, Point tapPoint)
    {
      int x = rect.X;
      int y = rect.Y - rect.Height;
      int width = rect.Width;
      int height = rect.Height * 2;
      new Rectangle(x, y, width, height);
      if (!rect.Contains(tapPoint))
        return false;
      return true;
    }

    /// <summary>
    /// Groups receive input before the direction buttons; the shake callback fires only when ShakeZ
    /// is set and a subscriber exists.
    /// </summary>
    public void Input(InputState input)
    {
      for (int index = 0; index < this._multipleButtons.Count; ++index)
        this._multipleButtons[index].HandleInput(input);
      this._leftButton.HandleInput(input);
      this._rightButton.HandleInput(input);
      if (!input.ShakeZ || this._shakeHandler == null)
        return;
      this._shakeHandler();
    }

    public void Update(GameTime gameTime)
    {
      for (int index = 0; index < this._multipleButtons.Count; ++index)
        this._multipleButtons[index].Update(gameTime);
    }

    public void Draw(spriteBatchInterface spriteBatch)
    {
      spriteBatch.Begin();
      for (int index = 0; index < this._multipleButtons.Count; ++index)
        this._multipleButtons[index].Draw(spriteBatch);
      this._leftButton.Draw(spriteBatch);
      this._rightButton.Draw(spriteBatch);
      spriteBatch.End();
    }

    public delegate void Shake();
  }
}
