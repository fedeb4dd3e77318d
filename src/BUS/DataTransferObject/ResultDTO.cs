/*
 * Holds one candidate itinerary as an ordered list of segments, plus figures derived from it.
 * UpdateMapBL.SetResult fills the segments and stop count, and getLength sums the segment lengths.
 * getroute picks a route for each segment by matching it with its neighbours, and getnumber uses
 * it to count route changes into change. printNodeinRoute and getNumberofchangesbroute build text
 * from the same segment list.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace BusMapProject.BUS.DataTransferObject
{
    public class ResultDTO
    {
        /// <summary>
        /// UpdateMapBL sets 8888 when no usable route is found; otherwise it stays 0.
        /// </summary>
        public int ID = 0;
        /// <summary>
        /// Number of stops, one more than the number of segments when set by SetResult.
        /// </summary>
        public int nodes;
        public double length = 0;
        public string numnodes;
        public List<BUSLineDTO> line = new List<BUSLineDTO>(); 
        public string print = "";
        /// <summary>
        /// Valid only after getnumber has run to completion.
        /// </summary>
        public int change = 0;
        /// <summary>
        /// getnumber appends to this and never clears it, so repeated calls keep adding entries.
        /// </summary>
        public List<int> routeid = new List<int>();

        public string Note { get; set; }

        public ResultDTO() { }

        /// <summary>
        /// Copies the segments into this object's own list, so later changes to linein's membership
        /// don't affect it.
        /// </summary>
        public ResultDTO(int lg, int nd, List<BUSLineDTO> linein)
        {
            length = lg;
            nodes = nd;
            foreach (BUSLineDTO a in linein)
            {
                line.Add(a);
            }
        }

        public void addLine(BUSLineDTO linein)
        {
            line.Add(linein);
        }
        public double getLength()
        {
            // Reset first so repeated calls recompute the sum instead of adding to it; an empty
            // list gives 0.
            length = 0;

            foreach(BUSLineDTO a in line)
            {
                length += a.nLength;
            }
            return length;
        }
        /// <summary>
        /// Joins each segment's source node, plus the target of the last one, with no separator:
        /// segments A→B and B→C give "ABC".
        /// </summary>
        public string printNodeinRoute()
        {
            string line = "";
            int i = 0;
            foreach (BUSLineDTO bl in this.line)
            {
                // i only grows in the else branch, so it equals the position of the current
                // segment.
                if (i == this.line.Count-1)
                {
                    line = line + bl.sourceNode.ToString() + bl.targetNode.ToString();
                }
                else
                {
                    line = line + bl.sourceNode.ToString();
                    i++;
                }
            }
            numnodes = line;
            return numnodes;
        }

        /// <summary>
        /// Picks a route number for one segment of the path: the first and last segments look for a
        /// route shared with their single neighbour, and a middle segment prefers the route chosen
        /// for the segment before it, found recursively back to the first. A segment with no routes
        /// gives 0.
        /// </summary>
        public int getroute(BUSLineDTO line, List<BUSLineDTO> linelist)
        {
            if (line.nRoute.Count == 0) return 0;
            if (linelist.Count < 2) return linelist[0].nRoute[0];
            // A segment counts as the first one when its LineID matches the first segment's.
            if (line.LineID == linelist[0].LineID)
            {
                foreach (int a in line.nRoute) 
                    foreach (int b in linelist[1].nRoute) 
                    {
                        if (a == b) return a;
                        // If no route is shared, the final pair of the loops returns the segment's
                        // last route: [3,5] against [7] gives 5, while [3,5] against [5,7] gives
                        // the shared 5; 8888 is reached when the neighbour has no routes.
                        if (a == line.nRoute[line.nRoute.Count - 1]
                            && b == linelist[1].nRoute[linelist[1].nRoute.Count - 1]) 
                            return a;
                    }
                return 8888; 
            }
            // The last segment is matched with the one before it in the same way, falling back to
            // 888.
            if (line.LineID == linelist[linelist.Count - 1].LineID)
            {
                foreach (int a in line.nRoute)
                    foreach (int b in linelist[linelist.Count - 2].nRoute)
                    {
                        if (a == b) return a;
                        if (a == line.nRoute[line.nRoute.Count - 1]
                            && b == linelist[linelist.Count - 2].nRoute[linelist[linelist.Count - 2].nRoute.Count - 1])
                            return a;
                    }
                return 888; 
            }
            // For a middle segment, s is the route chosen for the previous segment; if this
            // segment also serves s it keeps s, otherwise it takes its own first route.
            int s = 0;
            for (int i = 0; i < linelist.Count; i++) 
                if (line.LineID == linelist[i].LineID)
                   s= getroute(linelist[i - 1], linelist);
            foreach(int a in line.nRoute)
                if(a==s)return a; 
            if (line.nRoute.Count > 0) return line.nRoute[0]; else return 88; 
        }

        /// <summary>
        /// Counts route changes along the path into change and returns "\n", or returns "0" as soon
        /// as any segment gets route 0, leaving change untouched; an empty path throws at line[0].
        /// </summary>
        public string getnumber()
        {
            int number = 0;
            string st = "\n";
            int path = 0;           
            bool co=false;
            path = getroute(line[0], line);
            if (path == 0) { return "0"; }
            routeid.Add(path);
            co = true;
            foreach (BUSLineDTO a in line)
            {
                // Segments sharing the first segment's LineID are skipped, since the first route
                // is already taken.
                if (a.LineID == line[0].LineID) { }
                else
                {
                    int p = getroute(a, line);
                    if (p == 0) { return "0"; }
                    routeid.Add(p);
                    // A change is counted whenever the route differs from the previous one: routes
                    // 3, 3, 5 give 1.
                    if (p != path) { number++; co = false; }
                    if (co == false)
                    {
                        co = true;
                    }
                    path = getroute(a, line);
                    if (path == 0) { return "0"; }
                }
            }
         
            change = number;    
            return    st;
           
        }

        /// <summary>
        /// Greedy count: it keeps the set of routes that cover the path so far, and when no route
        /// in the set serves the next segment it counts a change and restarts from that segment's
        /// first route.
        /// </summary>
        public string getNumberofchangesbroute()
        {
            List<int> routeid = new List<int>();
            
            int number = 0;
            string st = " ";
           
            if (line.Count > 1)
            foreach (int roo in line[0].nRoute)
            {
                foreach (int roo1 in line[1].nRoute)
                {
                    if (roo == roo1)
                    {
                        routeid.Add(roo);
                        st = st + " r " + roo;
                    }

                }
            }
            // With only one segment, or none shared by the first two, the first segment's first
            // route starts the set.
            if (routeid.Count == 0) { routeid.Add(line[0].nRoute[0]); st = st + " r " + line[0].nRoute[0]; }

        
            for (int i = 1; i < line.Count-1; i++)
            {
               for(int j=0;j<routeid.Count;j++)
               {
                     int k=0;
                     foreach (int roo2 in line[i + 1].nRoute)
                     {
                         if (routeid[j] == roo2)
                         {
                             st = st + " r " + roo2;
                             k++;
                         }
                     }
                     if (k == 0) {
                         // Decrementing j keeps the loop on the element that slid into the removed
                         // slot.
                         routeid.RemoveAt(j--);
                     }
               }
               // Routes [1,2], [2,3], [3] start with {2}; segment 3 lacks 2, so the count becomes
               // 1 and the set restarts with 3.
               if (routeid.Count == 0) { number++; routeid.Add(line[i + 1].nRoute[0]); st = st + " r " + line[i + 1].nRoute[0]; }

            }
            return number+ " times and path is " + st;
        }

    }
}
