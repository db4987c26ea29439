using System.Collections.Generic;

// class wrapper functions for random map functions

public partial class RMScript : RandomMap
{
	//==============================================================================================
	// Water Addition Examples.  Most likely will want to wrap this and pass Area Data into functions
	//==============================================================================================
	private void createWaterType(List<Constraint> constraints, string waterName, int desiredWaterCount, float minFraction, float maxFraction, string waterTypeName, float height, int minBlobs, int maxBlobs, float minBlobDistance, float maxBlobDistance, float coherence, int smoothDistance, float xLocFraction, float zLocFraction)
	{
		// Lets pump in a known water type.
		for (int i = 0; i < desiredWaterCount; i++)
		{
			// Areas are named waterName plus the index, e.g. "Lake0", "Lake1". A count of 0 or
			// less builds nothing.
			Area waterArea = new Area(waterName + i);
			waterArea.SetSize(minFraction, maxFraction);			 // Total size of water collectively, cannot go over this.
			waterArea.SetWaterType(waterTypeName);					 // Bogs, Lakes, Rivers, Other in the Map Editor.
			waterArea.SetBaseHeight(height);                            // Elevation Relative to terrain.
			waterArea.SetMinBlobs(minBlobs);								 // Use blobs to define any random shape and create multiple lakes and shapes.
			waterArea.SetMaxBlobs(maxBlobs);
			waterArea.SetMinBlobDistance(minBlobDistance);					 // How far apart blobs will have to lie.
			waterArea.SetMaxBlobDistance(maxBlobDistance);
			// Negative fractions leave the location unset; when set, every area made by this loop
			// gets the same location.
			if (xLocFraction >= 0 && zLocFraction >= 0)
				waterArea.SetLocation(xLocFraction, zLocFraction);

			waterArea.SetCoherence(coherence);
			waterArea.SetSmoothDistance(smoothDistance);              //  Remove Edges
			waterArea.SetWarnFailure(false);

			//  Add Constraints to this Area
			if (constraints != null)
			{
				foreach (Constraint c in constraints)
				{
					waterArea.AddConstraint(c);
				}
			}

			// Each area is built inside the loop, before the next one is defined.
			waterArea.Build();
		}
	}

	private void createRiver(List<Constraint> constraints, string waterName, float minFraction, float maxFraction, string waterTypeName, float height, float coherence, int smoothDistance, float xLocFraction, float zLocFraction, List<InfluenceSegment> riverSegments, List<InfluenceSegment> shallowSegments, float shallowHeight)
	{
		// Lets pump in a known water type.
		Area waterArea = new Area(waterName);
		waterArea.SetSize(minFraction, maxFraction);			 // Total size of water collectively, cannot go over this.
		waterArea.SetWaterType(waterTypeName);					 // Bogs, Lakes, Rivers, Other in the Map Editor.
		waterArea.SetBaseHeight(height);                            // Elevation Relative to terrain.
		// Unlike createWaterType, blob counts and distances are fixed here instead of passed in.
		waterArea.SetMinBlobs(0);								 // Use blobs to define any random shape and create multiple lakes and shapes.
		waterArea.SetMaxBlobs(0);
		waterArea.SetMinBlobDistance(5.0f);					 // How far apart blobs will have to lie.
		waterArea.SetMaxBlobDistance(10.0f);
		if (xLocFraction >= 0 && zLocFraction >= 0)
			waterArea.SetLocation(xLocFraction, zLocFraction);

		waterArea.SetCoherence(coherence);
		waterArea.SetSmoothDistance(smoothDistance);              //  Remove Edges
		waterArea.SetWarnFailure(false);

		// Add River Segments
		if (riverSegments != null)
		{
			foreach (InfluenceSegment iS in riverSegments)
			{
				// Segment ends are map fractions.
				waterArea.AddInfluenceSegment(iS.xFraction1, iS.zFraction1, iS.xFraction2, iS.zFraction2);
			}
		}

		//  Add Constraints to this Area
		if (constraints != null)
		{
			foreach (Constraint c in constraints)
			{
				waterArea.AddConstraint(c);
			}
		}

		waterArea.Build();

		// Shallow Segments, add after water to allow for constraint places.
		if (shallowSegments != null)
		{
			int shallowIndex = 0;
			foreach (InfluenceSegment iS in shallowSegments)
			{
				// Shallows get a fixed size of 0.035 to 0.045 and coherence 0.9. Names are
				// waterName + " Shallow" + index, e.g. "River Shallow0", "River Shallow1".
				createShallow(waterName + " Shallow" + shallowIndex++, 0.035f, 0.045f, 0.9f, shallowHeight, iS);
			}
		}
	}

	private void createShallow(string shallowName, float minFraction, float maxFraction, float coherence, float height, InfluenceSegment segment)
	{
		Area shallowArea = new Area(shallowName);
		shallowArea.SetSize(minFraction, maxFraction);
		shallowArea.SetCoherence(coherence);
		shallowArea.SetSmoothDistance(5);
		// Each shallow is centred on the first point of its segment.
		shallowArea.SetLocation(segment.xFraction1, segment.zFraction1);
		shallowArea.SetBaseHeight(height);
		shallowArea.SetElevationType(ElevationType.ELEVATION_NONE);
		shallowArea.SetElevationEdgeFalloffDist(10.0f);
		shallowArea.SetElevationRelative(true);
		shallowArea.SetHeightBlend(2);
		shallowArea.SetWarnFailure(false);
		shallowArea.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);
		// Shallows join the hill class, so constraints against mClassHill also apply to them.
		shallowArea.AddToClass(mClassHill);
		shallowArea.Build();
	}
}
