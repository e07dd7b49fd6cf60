/// <summary>
/// Tags of the objects the player can act on; the names are the objects' Unity tags.
/// </summary>
public enum Tags
{
    None,
    TV,
    VideoCamera,
    Food,
    Ammo,
    Aid,
    Energy
}
