using System.Collections.Generic;

// class wrapper functions for random map functions

public partial class RMScript : RandomMap
{
	//==============================================================================================
	//  Create Islands in Water.  Like to include code to Create around Water Areas.
	//==============================================================================================
	// set build terrain setting
	public enum buildTerrainSettings
	{
		/// <summary>
		/// eNoBuild only defines the islands, and building is left to the caller.
		/// </summary>
		eNoBuild,
		eDontBuild = eNoBuild,
		eBuildIndividual,
		/// <summary>
		/// eBuildAllAreas makes a single BuildAllAreas call after the loop instead of building each
		/// island.
		/// </summary>
		eBuildAllAreas,
		/// <summary>
		/// Count of the settings above; it must stay last.
		/// </summary>
		eNumBuildTerrainTypes,
	};

	// Will pass in list of constraints, allows for some specific placement based on 
	private void createIslands(List<Constraint> constraints, string islandName, int desiredIslandCount, float minFraction, float maxFraction, float baseHeight, string mixName, float coherence, int smoothDistance, int heightBlend, ElevationType elevationType, float noiseFreq, int noiseOctaves, float noisePersistence, float noiseVariation, float noiseBias, float xLocFraction, float zLocFraction, List<InfluencePoint> influencePoints, List<InfluenceSegment> influenceSegments, buildTerrainSettings buildSettings)
	{	
		// Lets build some small terrain islands to the north.
		int buildIncompleteCount = 0;
		for (int i = 0; i < desiredIslandCount; i++)
		{
			// Island names are islandName plus the index, e.g. "Isle0", "Isle1".
			Area islandArea = new Area(islandName + i);
			islandArea.SetSize(minFraction, maxFraction);
			islandArea.SetBaseHeight(baseHeight);						 // dont hesitate to set this very high to make ramping easilier, then can lower height util blend.
			islandArea.SetMix(mixName);                                     // Sets Types/Texture
			if (xLocFraction >= 0 && zLocFraction >= 0)
				islandArea.SetLocation(xLocFraction, zLocFraction);			// Be careful, not guaranteed to spawn directly here. 
			islandArea.SetElevationType(elevationType);						// Hills like this.
			islandArea.SetElevationNoiseParams(noiseFreq, noiseOctaves, noisePersistence, noiseVariation, noiseBias);
			islandArea.SetCoherence(coherence);
			islandArea.SetSmoothDistance(smoothDistance);
			islandArea.AddToClass(mClassIsland);
			islandArea.SetHeightBlend(heightBlend);

			// Add in Influence Points if Specified
			if (influencePoints != null)
			{
				foreach (RMScript.InfluencePoint point in influencePoints)
				{
					islandArea.AddInfluencePoint(point.xFraction, point.zFraction);
				}
			}

			// Add in Influence Segments if Specified
			if (influenceSegments != null)
			{
				foreach (RMScript.InfluenceSegment segment in influenceSegments)
				{
					islandArea.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);
				}
			}

			//  Add Constraints to this Area
			if (constraints != null)
			{
				foreach (Constraint c in constraints)
				{
					islandArea.AddConstraint(c);
				}
			}

			// Build Individual vs. Build at the end with all areas, must decide
			if (buildSettings == buildTerrainSettings.eBuildIndividual)
			{
				if (!islandArea.Build())
				{
					// After 5 islands fail to build, break.
					buildIncompleteCount++;
					// Five failures in a row end the loop, and a success resets the count.
					// Example: with 10 requested and islands 2 to 6 failing, islands 7 to 9 are
					// never defined. Failures are only counted with eBuildIndividual.
					if (buildIncompleteCount >= 5)
					{
						break;
					}
				}
				else buildIncompleteCount = 0;					// This is just an experiment to see if it will actually help
			}
		}

		if (buildSettings == buildTerrainSettings.eBuildAllAreas)
		{
			RandomMap.BuildAllAreas();
		}		
	}

	private void createOasis(List<Constraint> forestConstraints, string oasisName, float forestFraction, float waterFraction, string forestType, string waterType, float xLocFraction, float zLocFraction)
	{
		// Place a water hole in the center of the island.  Later consider adding magical portal or such.
		List<Constraint> constraintsIsland = new List<Constraint>();

		// Eventually allow for multiple waters by passing in a water count and water size.  This can also allow for non-contiguous path oases.
		createWaterType(constraintsIsland, oasisName + " Water", 1, waterFraction, waterFraction, waterType, -2.0f, 3, 5, 10.0f, 30.0f, 0.5f, 25, xLocFraction, zLocFraction);

		// Forest
		createForest(forestConstraints, oasisName + " Forest", 1, forestFraction, forestFraction, forestType, .25f, .5f, 0f, 1, 1, 5.0f, 20.0f, 0.8f, 4, xLocFraction, zLocFraction, true, 4.0f, true);
	}
}
