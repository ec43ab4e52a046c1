/*
 * Composite entity that holds child entities in a map keyed by id and forwards each kind of event
 * to the children implementing the matching listener interface. Every event method first checks
 * that the group itself implements that interface and throws CgLibException if not. It then calls
 * its Pre hook, each matching child in the order Values yields them, and its Post hook. Subclasses
 * extend this by overriding the empty Pre and Post hooks and by filling the map in CreateEntities.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace cg
{
  public abstract class Group : Entity, IGetEntities
  {
    abstract public void CreateEntities();

    public Group(string id) : base(id) { }

    /// <summary>
    /// Children are keyed by their Id. GetEntities returns this same map object, so changes made
    /// through it change the group.
    /// </summary>
    protected LockableOrderedMap<Entity> _entities = new LockableOrderedMap<Entity>();

    public override string ToString()
	  {
		StringBuilder buffer = new StringBuilder();
        // The first line gives the group's state, id and child count; each child's own ToString
        // then follows on a tab-indented line.
        buffer.AppendFormat("{0} {1} [Group of {2}]\n", state.ToString(), _id, _entities.Count);
        foreach (Entity entity in _entities.Values)
        {
          buffer.AppendFormat( "\t{0}\n", entity.ToString() );
        }
        return buffer.ToString();
	  }
    public override void Dump()
    {
      DebugFile.WriteLine(this.ToString());
    }

    #region IGetEntities Members
    public LockableOrderedMap<Entity> GetEntities()
    {
      return _entities;
    }
    #endregion

    # region Store and Retrieve entities contained within this group.
    /// <summary>
    /// Checks to see if an entity with the given handle exists.
    /// </summary>
    /// <param name="id">handle for the entity that we are searching for.</param>
    /// <returns>true - the object exists with the given handle.<br>
    ///          false - the object does not exists.
    /// </returns>
    public bool Exists(string id)
    {
      return _entities.ContainsKey(id);
    }
    /// <summary>
    /// Retrieves an entity from this entity group. If the entity does not exist return <code>null</code>.
    /// </summary>
    /// <param name="id">handle for the entity</param>
    /// <returns><code>Entity</code> object or <code>null</code>  if object does not exist.</returns>
    public Entity Get(string id)
    {
      // The key is checked first so that a missing id returns null without reading the indexer.
      if (_entities.ContainsKey(id)) return _entities[id];
      else return null;
    }
    /// <summary>
    /// Adds the given entity under its id.
    /// </summary>
    /// <param name="entity">Entity object.</param>
    public void add(Entity entity)
    {
      // The key comes from entity.Id, so the entity's own id decides where it is stored and how
      // Get and Remove find it.
      _entities.Add( entity.Id, entity );
    }
    /// <summary>
    /// Removes an entity from the entity group.
    /// </summary>
    /// <param name="id">handle for the entity</param>
    public void Remove(string id)
    {
      // Removing an id that is not present does nothing.
      if (_entities.ContainsKey(id)) _entities.Remove(id);
    }
    
    /// <summary>
    /// Removes all entities from this group.
    /// </summary>
    public void RemoveAll()
    {
      _entities.Clear();
    }
    /// <summary>
    /// Handles destroying the entity. For other entities this does not need to be implemented.
    /// </summary>
    /// <param name="id">handle for the entity</param>
    public void Destroy(string id)
    {
    }
    /// <summary>
    /// Destroys all the entities from this group.
    /// </summary>
    public void DestroyAll()
    {
      // Calls Destroy on each child. Remove and RemoveAll only take children out of the map and do
      // not call it.
      foreach (Entity entity in _entities.Values)
      {
        entity.Destroy();
      }
    }
    #endregion

    public virtual void PreInit() { /*unitTest*/ }
    public virtual void PostInit() { /*unitTest*/ }
    /// <summary>
    /// CreateEntities must fill _entities before the loop so the new children get their Init.
    /// PostInit then runs after every child is initialized.
    /// </summary>
    public override void Init()
    {
      PreInit();
      CreateEntities();
      foreach (Entity entity in _entities.Values )
        entity.Init();
      PostInit();
    }

    public virtual void PostDraw() { /* unitTest */ }
    public virtual void PreDraw() { /* unitTest */ }
    public virtual void Draw()
    {
      // Draw works only on groups that implement IDrawListener; any other group throws before
      // PreDraw runs.
      if (!(this is IDrawListener)) throw new CgLibException("Group does not implement IDrawListener");

      PreDraw();
      foreach (Entity entity in _entities.Values)
      {
        // Children that are not draw listeners are skipped. A child group that is one runs this
        // same method for its own children, so nested groups draw recursively.
        if (entity is IDrawListener)
        {
          ((IDrawListener)entity).Draw();
        }
      }
      PostDraw();
    }
    public virtual void PostDebug() { /* unitTest */ }
    public virtual void PreDebug() { /* unitTest */ }
    public virtual void Debug()
    {
      // This follows the same guard and hook pattern as Draw. Unlike DebugNotifier, none of these
      // group loops check a child's enabled state.
      if (!(this is IDebugListener)) throw new CgLibException("Group does not implement IDebugListener");

      PreDebug();
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IDebugListener)
        {
          ((IDebugListener)entity).Debug();
        }
      }
      PostDebug();
    }
    public virtual void PostDrawOverlay() { /* unitTest */ }
    public virtual void PreDrawOverlay() { /* unitTest */ }
    public virtual void DrawOverlay()
    {
      // Overlay drawing follows the same pattern, letting a group draw children on the overlay
      // separately from the main Draw pass.
      if (!(this is IDrawOverlayListener)) throw new CgLibException("Group does not implement IDrawOverlayListener");

      PreDrawOverlay();
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IDrawOverlayListener)
        {
          ((IDrawOverlayListener)entity).DrawOverlay();
        }
      }
      PostDrawOverlay();
    }  
    public virtual void PostKeyDown(System.Windows.Forms.KeyEventArgs eKey) { /* unitTest */ }
    public virtual void PreKeyDown(System.Windows.Forms.KeyEventArgs eKey) { /* unitTest */ }
    public virtual void OnKeyDown(System.Windows.Forms.KeyEventArgs eKey)
    {
      // The same KeyEventArgs object goes to every child, so a change one child makes to it, such
      // as setting Handled, is seen by the children after it.
      if (!(this is IKeyboardEventListener)) throw new CgLibException("Group does not implement IKeyboardEventListener");

      PreKeyDown(eKey);
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IKeyboardEventListener)
        {
          ((IKeyboardEventListener)entity).OnKeyDown(eKey);
        }
      }
      PostKeyDown(eKey);
    }
    public virtual void PostKeyUp(System.Windows.Forms.KeyEventArgs eKey) { /* unitTest */ }
    public virtual void PreKeyUp(System.Windows.Forms.KeyEventArgs eKey) { /* unitTest */ }
    public virtual void OnKeyUp(System.Windows.Forms.KeyEventArgs eKey)
    {
      if (!(this is IKeyboardEventListener)) throw new CgLibException("Group does not implement IKeyboardEventListener");

      PreKeyUp(eKey);
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IKeyboardEventListener)
        {
          ((IKeyboardEventListener)entity).OnKeyUp(eKey);
        }
      }
      PostKeyUp(eKey);
    }

    public virtual void PostOnMouse(int button, int button_state, int x, int y) { /* unitTest */ }
    public virtual void PreOnMouse(int button, int button_state, int x, int y) { /* unitTest */ }
    /// <summary>
    /// The button and button_state values are passed through unchanged; the control in this library
    /// sends the button's MouseButtons value and 0 for the state on mouse down.
    /// </summary>
    public virtual void OnMouse(int button, int button_state, int x, int y)
    {
      if (!(this is IMouseEventListener)) throw new CgLibException("Group does not implement IMouseEventListener");

      PreOnMouse(button, button_state, x, y);
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IMouseEventListener)
        {
          ((IMouseEventListener)entity).OnMouse(button, button_state, x, y);
        }
      }
      PostOnMouse(button, button_state, x, y);
    }
    public virtual void PostOnMouseMotion(int x, int y) { /* unitTest */ }
    public virtual void PreOnMouseMotion(int x, int y) { /* unitTest */ }
    /// <summary>
    /// Motion covers moves with a button held. The passive version below covers moves with no
    /// button held, and the control chooses between them from MouseButtons.None.
    /// </summary>
    public virtual void OnMouseMotion(int x, int y)
    {
      if (!(this is IMouseEventListener)) throw new CgLibException("Group does not implement IMouseEventListener");

      PreOnMouseMotion(x, y);
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IMouseEventListener)
        {
          ((IMouseEventListener)entity).OnMouseMotion(x, y);
        }
      }
      PostOnMouseMotion(x, y);
    }
    public virtual void PostOnMousePassiveMotion(int x, int y) { /* unitTest */ }
    public virtual void PreOnMousePassiveMotion(int x, int y) { /* unitTest */ }
    public virtual void OnMousePassiveMotion(int x, int y)
    {
      if (!(this is IMouseEventListener)) throw new CgLibException("Group does not implement IMouseEventListener");

      PreOnMousePassiveMotion(x, y);
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IMouseEventListener)
        {
          ((IMouseEventListener)entity).OnMousePassiveMotion(x, y);
        }
      }
      PostOnMousePassiveMotion(x, y);
    }

    public virtual void PostReshapeEvent(int width, int height) { /* unitTest */ }
    public virtual void PreReshapeEvent(int width, int height) { /* unitTest */ }
    /// <summary>
    /// The width and height go unchanged to each child. A child group that implements
    /// IReshapeEventListener repeats this for its own children.
    /// </summary>
    public virtual void OnReshape(int width, int height)
    {
      if (!(this is IReshapeEventListener)) throw new CgLibException("Group does not implement IReshapeEventListener");

      PreReshapeEvent(width, height);
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IReshapeEventListener)
        {
          ((IReshapeEventListener)entity).OnReshape(width, height);
        }
      }
      PostReshapeEvent(width, height);
    }
    public virtual void PostUpdate(long millis) { /* unitTest */ }
    public virtual void PreUpdate(long millis) { /* unitTest */ }
    /// <summary>
    /// millis is whatever the caller hands in. UpdateNotifier passes its elapsed_millis here, and
    /// the same value reaches every updating child.
    /// </summary>
    public virtual void Update(long millis)
    {
      if (!(this is IUpdateListener)) throw new CgLibException("Group does not implement IUpdateListener");

      PreUpdate(millis);
      foreach (Entity entity in _entities.Values)
      {
        if (entity is IUpdateListener)
        {
          ((IUpdateListener)entity).Update(millis);
        }
      }
      PostUpdate(millis);
    }

  }
}
