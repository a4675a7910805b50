/// <summary>
/// Converts strings and integers to the game's enum types. String overloads use System.Enum.Parse
/// with ignoreCase set, so member names match in any letter case, and an unknown or empty name
/// throws ArgumentException. Integer overloads are plain casts, so they accept any int, even one
/// that no member defines.
/// </summary>
public class GlobalEnums
{
    public static ModelType GetModelTypeByString(string str)
    {
        return (ModelType)System.Enum.Parse(typeof(ModelType), str, true);
    }
    public static ModelTypeInteractionExtend GetModelTypeInteractionExtendByString(string str)
    {

        return (ModelTypeInteractionExtend) System.Enum.Parse(typeof(ModelTypeInteractionExtend), str, true);
    }
    public static ModelTypeFunctionExtend GetModelTypeFunctionExtendByString(string str)
    {

        return (ModelTypeFunctionExtend) System.Enum.Parse(typeof(ModelTypeFunctionExtend), str, true);
    }

    public static ModelType GetModelTypeByInt(int temp)
    {
        return (ModelType)temp;
    }
    public static ItemType GetItemTypeByInt(int temp)
    {
        return (ItemType)temp;
    }
    public static DragonRandomType GetDragonRandomTypeByInt(int temp)
    {
        return (DragonRandomType)temp;
    }
    public static BubbletType GetBubbletTypeByInt(int temp)
    {
        return (BubbletType)temp;
    }
    public static BubbletUIType GetBubbletUITypeByString(string str)
    {
        return (BubbletUIType)System.Enum.Parse(typeof(BubbletUIType), str, true);
    }

}
