/*
 * Checks three scene-placement components, each in a fresh test world. CreateTools lays out
 * stepped copies of a target under itself, or replays transforms saved from its children.
 * CircleGrid and DrawEllipse place marker children on a circle or an ellipse and rebuild them on
 * each redraw. DrawBezier fills its point lists for a cubic curve inside Update. Vectors are
 * compared through Near with a tolerance of 0.001.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EditorToolTests
    {
        /// <summary>
        /// Passes when the two vectors lie less than 0.001 apart, and prints both vectors on
        /// failure.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");

        // CreateTools.StartCreate steps copies from the source, or places them from saved transforms (saved from child 1 on).
        [Fact]
        public void CreateToolsStepsAndSavedTransforms()
        {
            TestWorld.Fresh();
            var tools = new GameObject("Tools").AddComponent<CreateTools>();
            tools.transform.position = new Vector3(10f, 0f, 0f);
            // With no createTarget set, StartCreate adds no children.
            tools.StartCreate();
            Assert.Equal(0, tools.transform.childCount);
            var tree = new GameObject("Tree");
            tree.transform.position = new Vector3(1f, 0f, 0f);
            tools.createTarget = tree;
            tools.createCount = 3;
            tools.createStep = new Vector3(2f, 0f, 1f);
            tools.angleStep = new Vector3(0f, 10f, 0f);
            tools.StartCreate();
            Assert.Equal(new[] { "Tree1", "Tree2", "Tree3" }, Enumerable.Range(0, 3).Select(i => tools.transform.GetChild(i).name));
            // Copy i is placed at the target's offset from the tools plus (i+1) steps. For Tree3
            // that is (1-10, 0, 0) + 3·(2, 0, 1) = (-3, 0, 3), and its yaw is 3·10 = 30.
            Near(new Vector3(-3f, 0f, 3f), tools.transform.GetChild(2).localPosition);
            Assert.Equal(30f, tools.transform.GetChild(2).eulerAngles.y, 2);

            tools.transform.GetChild(1).localPosition = new Vector3(0f, 5f, 0f);
            // SaveOriginTransInfo is reached through SendMessage. It records children from index 1
            // on, so two of the three copies are saved, the moved Tree2 among them.
            tools.SendMessage("SaveOriginTransInfo");
            Assert.True(tools.useOriginTransInfo);
            Assert.Equal(2, tools.originPosInfos.Count);
            tools.createCount = 2;
            // The earlier children stay, so the two new copies become children 3 and 4 and take
            // the saved transforms in order.
            tools.StartCreate();
            Near(new Vector3(0f, 5f, 0f), tools.transform.GetChild(3).localPosition);
            // Tree2's saved yaw was 2·10 = 20.
            Assert.Equal(20f, tools.transform.GetChild(3).localEulerAngles.y, 2);
            Near(new Vector3(-3f, 0f, 3f), tools.transform.GetChild(4).localPosition);
            tools.createCount = 3;
            // Asking for three copies when only two entries were saved indexes past the end of the
            // saved list.
            Assert.ThrowsAny<ArgumentOutOfRangeException>(() => tools.StartCreate());
        }

        // CircleGrid draws 63 points on the radius and clears them at once; DrawEllipse places points on R/r facing the centre and redraws.
        [Fact]
        public void CircleGridAndEllipsePoints()
        {
            TestWorld.Fresh();
            var grid = new GameObject("Grid").AddComponent<CircleGrid>();
            grid.DrawCircle(m_Radius: 2f);
            Assert.Equal(63, grid.transform.childCount);
            Assert.Equal(63, grid.PointList.Count);
            Assert.Equal("fxPoint1", grid.transform.GetChild(0).name);
            // The first point sits on the +x axis at the given radius.
            Near(new Vector3(2f, 0f, 0f), grid.transform.GetChild(0).localPosition);
            Assert.All(grid.PointList, p => Assert.Equal(2f, p.localPosition.magnitude, 3));
            grid.ClearAll();
            Assert.Equal(0, grid.transform.childCount);
            var saved = new GameObject("Saved").AddComponent<CircleGrid>();
            // PointList also picks up a child added by hand under a point name, and ClearAll
            // removes it while the grid component itself survives.
            new GameObject("fxPoint1").transform.SetParent(saved.transform);
            Assert.Single(saved.PointList);
            saved.ClearAll();
            Assert.True(saved != null && saved.transform.childCount == 0);

            var ellipse = new GameObject("Ellipse").AddComponent<DrawEllipse>();
            ellipse.transform.position = new Vector3(1f, 1f, 1f);
            ellipse.SendMessage("Draw");
            // The default Draw makes 12 children, one every 30 degrees.
            Assert.Equal(12, ellipse.transform.childCount);
            var p1 = ellipse.transform.GetChild(1);
            Assert.Equal("point1", p1.name);
            // point1 lies 30 degrees round from the centre (1, 1, 1): its x offset is 5·cos 30° ≈
            // 4.33, its y offset is 1.5 and z is unchanged.
            Near(new Vector3(1f + 5f * Mathf.Cos(Mathf.PI / 6f), 2.5f, 1f), p1.position);
            // Each point's forward axis faces the centre.
            Near((ellipse.transform.position - p1.position).normalized, p1.forward);
            ellipse.createObj = new GameObject("Dot");
            ellipse.density = 90f;
            // A density of 90 gives 360/90 = 4 points named after createObj, and the redraw
            // replaces the 12 earlier children.
            ellipse.SendMessage("Draw");
            Assert.Equal(new[] { "Dot0", "Dot1", "Dot2", "Dot3" }, Enumerable.Range(0, 4).Select(i => ellipse.transform.GetChild(i).name));
            Near(new Vector3(6f, 1f, 1f), ellipse.transform.GetChild(0).position);
            // Dot0 and Dot2 lie 5 to either side of the centre along x.
            Near(new Vector3(-4f, 1f, 1f), ellipse.transform.GetChild(2).position);
        }

        // DrawBezier recomputes its cubic curve points in Update only when drawing and a control point moved.
        [Fact]
        public void DrawBezierCurveFollowsControlPoints()
        {
            TestWorld.Fresh();
            var bezier = new GameObject("Bezier").AddComponent<DrawBezier>();
            Vector3[] at = { new Vector3(0f, 0f, 0f), new Vector3(0f, 4f, 0f), new Vector3(4f, 4f, 0f), new Vector3(4f, 0f, 0f) };
            var t = at.Select(p => { var go = new GameObject("P"); go.transform.position = p; return go.transform; }).ToArray();
            (bezier.transA, bezier.transB, bezier.transC, bezier.transD) = (t[0], t[1], t[2], t[3]);
            EngineHost.Frame();
            // Without drawBegin, Update leaves the list empty.
            Assert.Empty(bezier.bezierPointList);
            bezier.drawBegin = true;
            EngineHost.Frame();
            // Six points means t steps by 0.2 from 0 to 1, and abPointList holds the same count.
            Assert.Equal(6, bezier.bezierPointList.Count);
            Near(at[0], bezier.bezierPointList[0]);
            Near(at[3], bezier.bezierPointList[5]);
            // At t = 0.2 the cubic weights are 0.512, 0.384, 0.096 and 0.008. That gives x =
            // 0.096·4 + 0.008·4 = 0.416 and y = 0.384·4 + 0.096·4 = 1.92.
            Near(new Vector3(0.416f, 1.92f, 0f), bezier.bezierPointList[1]);
            Assert.Equal(6, bezier.abPointList.Count);
            bezier.pointCount = 2;
            EngineHost.Frame();
            // Changing pointCount alone causes no recompute, because no control point moved.
            Assert.Equal(6, bezier.bezierPointList.Count);
            t[3].position = new Vector3(8f, 0f, 0f);
            EngineHost.Frame();
            // Moving D triggers a recompute with pointCount 2, giving three points at t = 0, 0.5
            // and 1. At 0.5 the weights 0.125, 0.375, 0.375 and 0.125 give (0.375·4 + 0.125·8,
            // 0.375·4 + 0.375·4) = (2.5, 3).
            Assert.Equal(3, bezier.bezierPointList.Count);
            Near(new Vector3(2.5f, 3f, 0f), bezier.bezierPointList[1]);
        }
    }
}
