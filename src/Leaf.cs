/*
 * Represents one dungeon room cell on the grid. It wraps a RoomContainer and exposes that
 * container's position, size and hall list, so edits made here change the container directly. The
 * spawned room and hall objects and a completed flag are kept alongside. CreateHall joins this
 * leaf to a neighbour by adding a hall rectangle to this leaf and a 1×1 entry marker, pointing
 * back, to the neighbour. IsStartHall tests whether a grid point is the cell just behind one of
 * those halls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Leaf
{

    public RoomContainer roomContainer;
    public GameObject roomGO;
    public GameObject[] hallsGo;
    public bool completed = false;

    /// <summary>
    /// Creates a new RoomContainer from the given size and grid position.
    /// </summary>
    public Leaf(int Width, int Height, Point Grid)
    {
        roomContainer = new RoomContainer(Width, Height, Grid);
    }

    public Leaf(RoomContainer room)
    {
        roomContainer = room;
    }

    public Point position
    {
        get
        {
            return roomContainer.position;
        }
    }

    public int width
    {
        get
        {
            return roomContainer.width;
        }
    }

    public int height
    {
        get
        {
            return roomContainer.height;
        }
    }

    public List<Rectangle> halls
    {
        get
        {
            return roomContainer.halls;
        }
        set
        {
            roomContainer.halls = value;
        }
    }


    public void CreateHall(Leaf r, Direction dir)
    {

        // No hall is added toward a neighbour already marked completed.
        if (r.completed)
            return;

        switch (dir)
        {
            case Direction.Up:
                {
                    int X = position.x + width / 2;
                    int Y = position.y + height;
                    // For Up, the hall starts on this room's top edge at its horizontal middle and
                    // spans the gap. With this room at (0,0) sized 10×6 and r at y 12, X = 5, Y =
                    // 6 and Height = 12 − 0 − 6 − 1 = 5, so r gets a Down marker at (5,11).
                    int Height = r.position.y - position.y - height - 1;

                    Rectangle hall = CreateRectangle(X, Y, 1, Height, dir);

                    if (hall != null)
                    {
                        halls.Add(hall);
                        r.halls.Add(new Rectangle(X, Height + Y, 1, 1, Direction.Down));
                    }
                }
                break;
            case Direction.Down:
                {
                    int X = position.x + width / 2;
                    int Y = position.y;
                    // For Down, the gap runs from r's top edge to this room's bottom. With this
                    // room at y 12 and r at y 0 with height 6, Height = 12 − 6 − 1 = 5 and r's
                    // marker sits at y 7.
                    int Height = position.y - (r.position.y + r.height) - 1;

                    Rectangle hall = CreateRectangle(X, Y, 1, Height, dir);

                    if (hall != null)
                    {
                        halls.Add(hall);
                        r.halls.Add(new Rectangle(X, r.position.y + r.height + 1, 1, 1, Direction.Up));
                    }
                }
                break;
            case Direction.Left:
                {
                    int X = position.x;
                    int Y = position.y + height / 2;
                    int neighbourRight = r.position.x + r.width;

                    Rectangle hall = CreateRectangle(X, Y, X - neighbourRight, 1, dir);

                    if (hall != null)
                    {
                        halls.Add(hall);
                        r.halls.Add(new Rectangle(neighbourRight + 1, Y, 1, 1, Direction.Right));
                    }
                }
                break;
            case Direction.Right:
                {
                    int X = position.x + width;
                    int Y = position.y + height / 2;
                    // For Right, with this room at x 0 and width
                    // 10, and r at x 15, the hall starts at X = 10 with width 15 − 10 − 1 = 4, and
                    // r gets a Left marker at x 14.
                    int neighbourX = r.position.x;

                    Rectangle hall = CreateRectangle(X, Y, neighbourX - X - 1, 1, dir);

                    if (hall != null)
                    {
                        halls.Add(hall);
                        r.halls.Add(new Rectangle(neighbourX - 1, Y, 1, 1, Direction.Left));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns null when Rectangle.TrueRectangle rejects the shape, and every caller skips adding
    /// both the hall and the marker in that case.
    /// </summary>
    public Rectangle CreateRectangle(int X, int Y, int Width, int Height, Direction dir)
    {

        Rectangle output = new Rectangle(X, Y, Width, Height, dir);

        if(output.TrueRectangle())
        {
            return output;
        }
        else
        {
            return null;
        }


    }

    public bool IsStartHall(Point point)
    {
        foreach (var hall in halls)
        {

            // The offset steps one cell against the hall's direction. For an Up hall the point
            // must be (left, top − 1); for a Right hall it must be (left − 1, top).
            if (hall.TrueRectangle())
            {

                int X = 0;
                int Y = 0;

                if (hall.direction == Direction.Up)
                {
                    X = 0;
                    Y = 1;
                }
                else if (hall.direction == Direction.Down)
                {
                    X = 0;
                    Y = -1;
                }
                else if (hall.direction == Direction.Left)
                {
                    X = -1;
                    Y = 0;
                }
                else if (hall.direction == Direction.Right)
                {
                    X = 1;
                    Y = 0;
                }

                if (hall.top - Y == point.y && hall.left - X == point.x)
                {
                    return true;
                }
            }
        }
        return false;
    }

}
