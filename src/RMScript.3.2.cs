#pragma warning disable 162

public partial class RMScript : RandomMap
{
	// set build terrain setting
	private enum buildTerrainSettings
	{
		eDontBuild,
		eBuildIndividual,
		eBuildAllAreas,
		/// <summary>
		/// Count of the settings above; it must stay last.
		/// </summary>
		eNumBuildTerrainTypes,
	};
	
#pragma warning restore 162
} // end of RMScript class
