/// <summary>
/// Holds an integer x and y pair, set once through the constructor.
/// </summary>
public class cell {
    public int x;
    public int y;

    public cell(int x,int y) {
        this.x = x;
        this.y = y;
    }

}
