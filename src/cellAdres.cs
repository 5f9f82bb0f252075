/// <summary>
/// Stores a public, mutable x and y pair and prints them space-separated.
/// </summary>
public class cellAdres
{
    public int x;
    public int y;

    public cellAdres(int aX, int aY)
    {
        x = aX;
        y = aY;
    }

    public override string ToString()
    {
        // For x 3 and y -7 this gives "3 -7".
        string temp = x.ToString() + " " + y.ToString();
        return temp;
    }
}
