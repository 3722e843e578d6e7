/// <summary>
/// Wraps an array of cell objects, keeping the reference passed to the constructor.
/// </summary>
public class gridPlace {

    public cell[] place;

    public gridPlace (cell[] plac) {
        place = plac;
    }
}
