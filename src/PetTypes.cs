/// <summary>
/// An enum with no named members; its default is zero.
/// </summary>
public enum PetTypes
{
}
