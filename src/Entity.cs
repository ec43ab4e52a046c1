/*
 * Base for every object in the library that has a string id and an enable state. Notifiers and
 * groups read that state to decide whether to call it, and subclasses supply Init.
 */
namespace cg
{
  public abstract class Entity
  {
    protected string _id;
    abstract public void Init();

    public string GetId()
    {
      return _id;
    }

    public string Id
    {
      get
      {
        return _id;
      }
    }

    public State state = new State(true); // this state is enabled by default unless we say otherwise

    public Entity(string id)
    {
      _id = id;
    }
    public override string ToString()
    {
      return string.Format( "{0}:Id={1}", state.ToString(), _id );
    }
    public virtual void Dump()
    {
      DebugFile.WriteLine(this.ToString());
    }
    internal void Destroy()
    {
    }
  }
}
