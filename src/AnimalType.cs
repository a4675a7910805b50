/// <summary>
/// sz_animal id, also the prefab name under Treasure/Prefab/Animal; Ta is the 3 that
/// NormalAnimalController sets for itself.
/// </summary>
public enum AnimalType
{
    Qiongqi = 1,
    Ji = 2,
    Ta = 3,
    Huan = 4,
    Chenghuang = 5
}
