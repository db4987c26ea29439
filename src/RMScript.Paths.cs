/*
 * Lays a path through a chain of waypoints: each leg between neighbouring waypoints is cut into
 * equal pieces, each piece's ends are shifted by random offsets, and one terrain area per piece is
 * built at once along that shifted segment and tagged with the path class.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
	// Takes two way points and connects them.
	private void createPath(List<InfluencePoint> waypoints, int pointsPerWaypoint, string name, string pathTexture, float minSize, float maxSize, float coherence, int smoothDistance, float randomness)
	{
		// A pointsPerWaypoint of 4 gives four pieces a quarter of a leg long. Values below 1 make
		// no pieces.
		float idealPointOffset = 1.0f / pointsPerWaypoint;

		// There is one leg per neighbouring waypoint pair, so a list with fewer than two waypoints
		// builds nothing.
		for (int i = 0; i < waypoints.Count - 1; i++)
		{
			InfluenceSegment iS = new InfluenceSegment(waypoints[i].xFraction, waypoints[i].zFraction, waypoints[i + 1].xFraction, waypoints[i + 1].zFraction);

			for (int j = 0; j < pointsPerWaypoint; j++)
			{
				float locX1 = 0f;
				float locX2 = 0f;
				float locZ1 = 0f;
				float locZ2 = 0f;

				// Piece j spans fractions j/n to (j+1)/n of the leg; with n = 4 and j = 1 that is
				// 0.25 to 0.5.
				iS.GetPoint(idealPointOffset * j, out locX1, out locZ1);
				iS.GetPoint(idealPointOffset * (j + 1), out locX2, out locZ2);

				// offset our location a bit
				InfluenceSegment randomSegment = new InfluenceSegment(locX1 + RandomMap.RandFloat(-randomness, randomness), locZ1 + RandomMap.RandFloat(-randomness, randomness), locX2 + RandomMap.RandFloat(-randomness, randomness), locZ2 + RandomMap.RandFloat(-randomness, randomness));

				// Each end of a piece is shifted on its own, so neighbouring pieces need not meet;
				// the area is centred on the shifted segment's midpoint.
				float locX = 0f;
				float locZ = 0f;
				randomSegment.GetMidpoint(out locX, out locZ);

				Area pathArea = new Area(name + i + j);
				pathArea.SetCoherence(coherence);
				pathArea.SetLocation(locX, locZ);

				pathArea.AddInfluenceSegment(randomSegment.xFraction1, randomSegment.zFraction1, randomSegment.xFraction2, randomSegment.zFraction2);
				pathArea.SetSize(minSize, maxSize);
				pathArea.SetTerrainType(pathTexture);
				pathArea.SetWarnFailure(false);
				pathArea.SetBlobParams(0, 0, 0.0f, 0.0f);
				pathArea.SetSmoothDistance(smoothDistance);
				pathArea.AddToClass(mClassPath);
				pathArea.Build();
			}
		}
	}
}
