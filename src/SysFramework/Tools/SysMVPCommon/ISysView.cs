namespace SysFramework.Tools.SysMVPCommon
{
    /// <summary>Marks a form or control that a presenter fills (Preview imports this namespace).</summary>
    public interface ISysView
    {
    }
}
