/// <summary>
/// Contract for a type that carries out its own registration through Register.
/// </summary>
public interface ILuaWrap
{
    void Register();
}
