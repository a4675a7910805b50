/// <summary>
/// The pet's form in a treasure scene; items cast 1 (Big) and 3 (Fly) to it.
/// </summary>
public enum DragonType
{
    Default = 0,
    Big = 1,
    Small = 2,
    Fly = 3,
    Find = 4
}
