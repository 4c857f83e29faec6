/*
 * Finds a route for a counter from a start cell to an end cell on a grid of Vector2 cells and
 * stores it in counterpath. A one-cell step is accepted only when the neighbouring cell is the
 * end. Otherwise the route is built by depth-first jumps of two cells over a cell holding a
 * counter. Each find call resets counterpath and the visited list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SymeVik.GameLogic
{
    /// <summary>
    /// Интеллект определения пути
    /// </summary>
    public class PathFinder
    {
        /// <summary>
        /// Inputs of the current find call, kept in fields so CheckClosest and CheckOther can read
        /// them without parameters.
        /// </summary>
        List<Vector2> SearchField;
        List<Vector2> AllCountersPos;
        Vector2 StartPoint;
        Vector2 EndPoint;

        /// <summary>
        /// Result of the last find; poslist is empty when no route was found, otherwise it runs
        /// from StartPoint to EndPoint.
        /// </summary>
        public Path counterpath;


        /// <summary>
        /// Cells from which a jump has been taken in the current search; a jump is skipped when its
        /// landing cell is already listed.
        /// </summary>
        List<Vector2> poseshennie=new List<Vector2>();


        /// <summary>
        /// Вызров процедуры определения пути
        /// </summary>
        public void find(List<Point> sf, List<Point> allcounters, Vector2 startpoint, Vector2 endpoint)
        {
            // Point lists are converted to Vector2 and handed to the Vector2 overload, which does
            // the work.
            List<Vector2> searchfield = new List<Vector2>();

            foreach (var item in sf)
            {
                searchfield.Add(item.ToVector2());
            }
            List<Vector2> allcountpos = new List<Vector2>();

            foreach (var item in allcounters)
            {
                allcountpos.Add(item.ToVector2());
            }
            find(searchfield, allcountpos, startpoint, endpoint);

        }
        public void find(List<Vector2> sf, List<Vector2> allcounters, Vector2 startpoint, Vector2 endpoint)
        {
            poseshennie.Clear();
            counterpath.poslist = new List<Vector2>();
            SearchField = sf;
            AllCountersPos = allcounters;
            StartPoint = startpoint;
            EndPoint = endpoint;

            // The end cell is appended to the caller's list when absent, so it is always a legal
            // landing cell; this changes the list passed in.
            if (!SearchField.Contains(EndPoint))
                SearchField.Add(EndPoint);

            if (!CheckClosest())
            {
                // The end is not adjacent, so a route holding only StartPoint is started and
                // extended recursively.
                Path ph = new Path();
                ph.poslist = new List<Vector2>();
                ph.poslist.Add(StartPoint);
                CheckOther(ph, StartPoint);

            }
            poseshennie.Clear();

        }


        bool CheckClosest()
        {
            counterpath.poslist.Clear();
            Vector2 val;

            // Neighbours are tried in the order +X, +Y, -X, -Y; since EndPoint is in SearchField,
            // each test reduces to whether that neighbour is the end, giving a two-cell route such
            // as (2,2),(3,2).
            val = StartPoint + Vector2.UnitX;
            if (SearchField.Contains(val) && val == EndPoint)
            {
                counterpath.poslist.Add(StartPoint);
                counterpath.poslist.Add(StartPoint + Vector2.UnitX);
                return true;
            }
            val = StartPoint + Vector2.UnitY;
            if (SearchField.Contains(val) && val == EndPoint)
            {
                counterpath.poslist.Add(StartPoint);
                counterpath.poslist.Add(StartPoint + Vector2.UnitY);
                return true;
            }
            val = StartPoint - Vector2.UnitX;
            if (SearchField.Contains(val) && val == EndPoint)
            {
                counterpath.poslist.Add(StartPoint);
                counterpath.poslist.Add(StartPoint - Vector2.UnitX);
                return true;
            }
            val = StartPoint - Vector2.UnitY;
            if (SearchField.Contains(val) && val == EndPoint)
            {
                counterpath.poslist.Add(StartPoint);
                counterpath.poslist.Add(StartPoint - Vector2.UnitY);
                return true;
            }

            return false;

        }

        bool CheckOther(Path p, Vector2 sp)
        {
            Vector2 rez;
            Vector2 middle;

            // A jump lands two cells away and needs a counter on the cell between. For example,
            // from (2,2) to an end at (6,2), with counters at (3,2) and (5,2) and with (4,2) in
            // the field, the route grows (2,2),(4,2),(6,2).
            rez = sp + Vector2.UnitX * 2;
            middle = sp + Vector2.UnitX;
            if (SearchField.Contains(rez) && AllCountersPos.Contains(middle))
            {
                if (!poseshennie.Contains(rez))
                {

                    // Each branch copies the route so far, so the sibling directions extend
                    // independent lists.
                    Path pi = new Path(p.poslist);
                    pi.poslist.Add(rez);
                    poseshennie.Add(sp);
                    if (rez != EndPoint)
                    {
                        CheckOther(pi, rez);
                    }
                    else
                    {
                        // Reaching the end overwrites counterpath, so when several branches
                        // arrive, the last one explored in +X, +Y, -X, -Y order is kept; the
                        // search does not stop early.
                        counterpath = pi;
                    }
                }
            }
            rez = sp + Vector2.UnitY * 2;
            middle = sp + Vector2.UnitY;
            if (SearchField.Contains(rez) && AllCountersPos.Contains(middle))
            {
                if (!poseshennie.Contains(rez))
                {

                    Path pi = new Path(p.poslist);
                    pi.poslist.Add(rez);
                    poseshennie.Add(sp);
                    if (rez != EndPoint)
                    {
                        CheckOther(pi, rez);
                    }
                    else
                    {
                        counterpath = pi;
                    }



                }
            }
            rez = sp - Vector2.UnitX * 2;
            middle = sp - Vector2.UnitX;
            if (SearchField.Contains(rez) && AllCountersPos.Contains(middle))
            {
                if (!poseshennie.Contains(rez))
                {

                    Path pi = new Path(p.poslist);
                    pi.poslist.Add(rez);
                    poseshennie.Add(sp);
                    if (rez != EndPoint)
                    {
                        CheckOther(pi, rez);
                    }
                    else
                    {
                        counterpath = pi;
                    }





                }
            }
            rez = sp - Vector2.UnitY * 2;
            middle = sp - Vector2.UnitY;
            if (SearchField.Contains(rez) && AllCountersPos.Contains(middle))
            {
                if (!poseshennie.Contains(rez))
                {

                    Path pi = new Path(p.poslist);
                    pi.poslist.Add(rez);
                    poseshennie.Add(sp);
                    if (rez != EndPoint)
                    {
                        CheckOther(pi, rez);
                    }
                    else
                    {
                        counterpath = pi;
                    }





                }
            }

            return false;






        }

    }
}
