/// <summary>
/// The kind of an upgrade tree in the shop.
/// </summary>
public enum TypeMagazine
{
    Tower,
    Plane,
    Rocket,
    SkillBonus
}
