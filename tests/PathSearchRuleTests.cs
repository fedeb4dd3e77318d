using System.Collections.Generic;
using System.Linq;
using BusMapProject.BUS.BusinessLogic;
using BusMapProject.BUS.DataTransferObject;
using Xunit;

namespace BusMap.Tests
{
    // The rules "update map" stores paths by, on line sets of the tests' own.
    public class PathSearchRuleTests
    {
        /// <summary>
        /// A line from one stop to another, with its length and the routes that run along it.
        /// </summary>
        static BUSLineDTO Line(int id, string from, string to, double length, params int[] routes)
        {
            var line = new BUSLineDTO(id, from, to, length);
            foreach (int r in routes) line.addRoute(r);
            return line;
        }

        [Fact]
        public void Getnumber_gives_each_line_its_own_route_and_counts_the_changes()
        {
            var path = new ResultDTO();
            foreach (var l in new[] { Line(1, "A", "B", 1, 1), Line(2, "B", "C", 1, 1), Line(3, "C", "D", 1, 2), Line(4, "D", "E", 1, 2) })
                path.addLine(l);
            Assert.Equal("\n", path.getnumber());
            // One route per line: routes 1 then 2 make one change.
            Assert.Equal(new List<int> { 1, 1, 2, 2 }, path.routeid);
            Assert.Equal(1, path.change);

            var noRoute = new ResultDTO();
            noRoute.addLine(Line(5, "A", "B", 1));
            Assert.Equal("0", noRoute.getnumber());
        }

        [Fact]
        public void Changes_of_route_count_one_when_no_route_goes_on_to_the_next_line()
        {
            var one = new ResultDTO();
            one.addLine(Line(1, "A", "B", 1, 1));
            Assert.StartsWith("0 times", one.getNumberofchangesbroute());

            // routes 1, 2 and 3 run A-B-C, only 3 goes on to D, then only 2 to E
            var path = new ResultDTO();
            foreach (var l in new[] { Line(1, "A", "B", 1, 1, 2, 3), Line(2, "B", "C", 1, 1, 2, 3), Line(3, "C", "D", 1, 3), Line(4, "D", "E", 1, 2) })
                path.addLine(l);
            // Route 3 covers A to D, so one change, to route 2, is enough.
            Assert.StartsWith("1 times", path.getNumberofchangesbroute());
        }

        [Fact]
        public void The_search_finds_each_path_once_whole_past_a_loop()
        {
            // A-B-C-A is a loop; from A to D through B and E, through B and C, and through C
            var lines = new List<BUSLineDTO> { Line(1, "A", "B", 1, 1), Line(2, "B", "E", 1, 3), Line(3, "E", "D", 1, 3), Line(4, "B", "C", 1, 1),
                Line(5, "C", "D", 1, 1), Line(6, "A", "C", 1, 2), Line(7, "C", "A", 1, 4) };
            var found = new List<ResultDTO>();
            // cnod is static, so each search starts it empty.
            UpdateMapBL.cnod = "";
            UpdateMapBL.Core("A", "A", new List<BUSLineDTO>(), "D", lines, found);
            // Paths come in the order the lines are listed; the loop line C-A never gets into a
            // path.
            Assert.Equal(new[] { "ABED", "ABCD", "ACD" }, found.Select(r => r.printNodeinRoute()));
        }

        [Fact]
        public void Each_criterion_picks_its_own_path_among_those_the_search_finds()
        {
            // A to D: by route 1 through B (10 m, no change), by routes 2 and 3 through C (2 m, one change), by route 4 straight (20 m)
            var lines = new List<BUSLineDTO> { Line(1, "A", "B", 5, 1), Line(2, "B", "D", 5, 1), Line(3, "A", "C", 1, 2), Line(4, "C", "D", 1, 3), Line(5, "A", "D", 20, 4) };
            var found = new List<ResultDTO>();
            UpdateMapBL.cnod = "";
            UpdateMapBL.Core("A", "A", new List<BUSLineDTO>(), "D", lines, found);
            Assert.Equal(3, found.Count);

            // found holds A-B-D, A-C-D and A-D in that order: the shortest is A-C-D at 2 m, Least
            // is the one straight line, LeastChange is the route 1 path with no change.
            Assert.Same(found[1], UpdateMapBL.releaseShortest(found));
            Assert.Equal(2, found[1].length);
            Assert.Same(found[2], UpdateMapBL.releaseLeast(found));
            Assert.Same(found[0], UpdateMapBL.releaseLeastChange(found));
            Assert.Equal(0, found[0].change);
            Assert.Equal(1, found[1].change);
        }
    }
}
