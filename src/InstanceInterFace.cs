/// <summary>
/// Marks the singletons InstanceManager keeps a list of.
/// </summary>
public interface InstanceInterFace
{
}
