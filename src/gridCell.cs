/// <summary>
/// Stores a cell's center coordinates and whether it is occupied, all given at construction.
/// </summary>
public class gridCell {

    public float centerX;
    public float centerY;

    public bool IsOccupied;

    public gridCell (float x, float y, bool b) {
        centerX = x;
        centerY = y;

        IsOccupied = b;
    }
}
