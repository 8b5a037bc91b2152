/// <summary>
/// One enemy line of a level: which enemies, on which route, how many, and when. Lines are
/// replaced in their list rather than changed in place.
/// </summary>
public struct enemies_line
{
    public int type; // 0 tank, 1 plane, 2 ship
    public int subType;
    public int road;
    public float lives;
    public float speed;
    public int price;
    public float timeStart;
    public float timeDelta;
    public int num;
    public bool waitPrevious;
    public bool last;

    public void set(int type, int subType, int road, float lives, float speed, int price, float timeStart, float timeDelta,
        int num, bool waitPrevious, bool last)
    {
        this.type = type;
        this.subType = subType;
        this.road = road;
        this.lives = lives;
        this.speed = speed;
        this.price = price;
        this.timeStart = timeStart;
        this.timeDelta = timeDelta;
        this.num = num;
        this.waitPrevious = waitPrevious;
        this.last = last;
    }
}
