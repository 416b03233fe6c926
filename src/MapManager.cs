/*
 * Lays out a 7-row, 4-column grid of tiles cloned from the number prefab, all hidden at first, and
 * reuses them as numbers spawn and disappear. Spawn shows a random hidden tile with a number, and
 * Destroy hands a tile to its NumberManager to fade and hide. Each tile's NumberManager records
 * its cell and whether it counts as shown. That flag lets DesactivateNumbers hide the whole grid
 * during a pause or loss while ActivateNumbers brings back only the tiles still in play. Start
 * must run before the other methods, since it creates the map.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Grid size; ChronoManager's 28-tile limit equals col × line.
    /// </summary>
    private const int col = 4;
    private const int line = 7;

    public GameObject number;
    public GameObject bonus;

    public GameObject[][] map;

    private float startX;
    private float startY;
    private float xSpan;
    private int totalCount;

    private float size;

    /// <summary>
    /// World position of the screen's top-right corner.
    /// </summary>
    private Vector3 worldDimensions;

    private System.Random randomizer;

    private int currentCount;

    private void Awake()
    {
        Vector3 screenSize = new Vector3(Screen.width, Screen.height, 0);
        worldDimensions = Camera.main.ScreenToWorldPoint(screenSize);
        
        randomizer = new System.Random();
        GameObject gm = GameObject.Find("GameManager");
        ChronoManager script = gm.GetComponent<ChronoManager>();
        // Enables the ChronoManager on GameManager, whose Start then calls this class's Start.
        script.enabled = true;
    }

    public void Start()
    {

        // Tile width in world units, taken from the prefab's sprite.
        size = number.GetComponentInChildren<SpriteRenderer>().bounds.size.x;

        //Initialize the map rows
        map = new GameObject[line][];
        for (var i = 0; i < line; i++)
        {
            map[i] = new GameObject[col];
        }

        //Calculate xSpan
        xSpan = worldDimensions.x * 2 - col * size;
        xSpan /= (col + 1);
        xSpan /= 2;

        //StartX is used to calculate each x coordinate
        startX = -worldDimensions.x + size / 2;
        // Rows start 1.4 tile widths above the bottom edge and are spaced like columns, by size
        // plus xSpan.
        startY = -worldDimensions.y + size + size/2.5f;
        totalCount = col * line;

        //Init the map
        for (var i = 0; i < line; i++)
        {
            for (var j = 0; j < col; j++)
            {
                // Column j sits at startX + j·size + (j+1)·xSpan; continuing the example, column 0
                // is at startX + 0.16 and column 1 at startX + 1.32.
                var newPosition = new Vector3(startX + (j * size) + ((j + 1) * xSpan),
                    startY + (i * size) + ((i + 1) * xSpan));
                map[i][j] = Instantiate(number, newPosition, Quaternion.identity);
                map[i][j].SetActive(false);
            }
        }
    }

    public void Spawn(int nb)
    {
        //Chose X and Y coordinates on the map
        var x = randomizer.Next(col);
        var y = randomizer.Next(line);

        // The loop ends only on a hidden tile, so callers must leave one free; ChronoManager stops
        // spawning at 28 shown tiles.
        while (map[y][x].activeSelf)
        {
            x = randomizer.Next(col);
            y = randomizer.Next(line);
        }

        // Tiles are reused, so the sprite is set in both cases, replacing any earlier bonus
        // sprite.
        if (nb == 111)
        {
            map[y][x].GetComponentInChildren<SpriteRenderer>().sprite = bonus.GetComponentInChildren<SpriteRenderer>().sprite;
        }
        else
        {
            map[y][x].GetComponentInChildren<SpriteRenderer>().sprite = number.GetComponentInChildren<SpriteRenderer>().sprite;
        }

        map[y][x].SetActive(true);
        var num = map[y][x].GetComponent<NumberManager>();
        // GetPosition searches by this name, and ChronoManager reads this text on a tap.
        map[y][x].name = nb + "";
        map[y][x].GetComponent<TextMesh>().text = nb + "";
        currentCount++;

        //Activate the number
        num.y = y;
        num.x = x;
        num.number = nb;
        num.isShown = true;
        num.isBonus = nb == 111;
    }

    public void Destroy(int row, int column)
    {
        var manager = map[row][column].GetComponent<NumberManager>();
        // The tile stays active through its 0.175 s disappear delay, so Spawn cannot reuse it
        // until then.
        manager.Disappear(map[row][column]);
        currentCount--;
    }

    public void DesactivateNumbers()
    {
        // Hides tiles without clearing isShown, so ActivateNumbers can restore them; map[0].Length
        // works as the column count because all rows have the same length.
        for (var i = 0; i < map.Length; i++)
        {
            for (var j = 0; j < map[0].Length; j++)
            {
                if(map[i][j] != null)
                    map[i][j].SetActive(false);
            }
        }
    }

    public void ActivateNumbers()
    {
        if (currentCount > 0)
        {
            for (var i = 0; i < map.Length; i++)
            {
                for (var j = 0; j < map[0].Length; j++)
                {
                    if (!map[i][j].activeSelf)
                    {
                        var num = map[i][j].GetComponent<NumberManager>();
                        // Only hidden tiles still flagged as shown come back; tiles that Hide has
                        // finished with have isShown set to false.
                        if (num.isShown)
                        {
                            map[i][j].SetActive(true);
                        }
                    }
                }
            }
        }
    }

    public void AnimateNumbers()
    {
        if (currentCount > 0)
        {
            for (var i = 0; i < map.Length; i++)
            {
                for (var j = 0; j < map[0].Length; j++)
                {
                    if (!map[i][j].activeSelf)
                    {
                        var num = map[i][j].GetComponent<NumberManager>();
                        if (num.isShown)
                        {
                            // Same selection as ActivateNumbers, but plays Appear instead of
                            // showing the tile.
                            num.Appear();
                        }
                    }
                }
            }
        }
    }

    public void ResetMap()
    {
        for (var i = 0; i < map.Length; i++)
        {
            for (var j = 0; j < map[0].Length; j++)
            {
                var num = map[i][j].GetComponent<NumberManager>();
                // Unlike DesactivateNumbers, this clears isShown, so ActivateNumbers will not
                // bring the tiles back.
                num.isShown = false;
                map[i][j].SetActive(false);
            }
        }
    }

    public Vector2 GetPosition(string number)
    {
        for (var i = 0; i < map.Length; i++)
        {
            for (var j = 0; j < map[0].Length; j++)
            {
                // Hidden tiles keep the name of the number they last showed, so only shown ones
                // count.
                if (map[i][j] != null && map[i][j].activeSelf && map[i][j].name == number)
                {
                    // The row goes in x and the column in y; (-1, -1) means no shown tile has that
                    // name.
                    return new Vector2(i, j);
                }
            }
        }
        return new Vector2(-1, -1);
    }
}
