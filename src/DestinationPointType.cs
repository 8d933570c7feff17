/// <summary>
/// Marks whether a destination point is where dirt is loaded or unloaded.
/// </summary>
[System.Serializable]
public enum DestinationPointType
{
	ObjectiveTypeDirtLoad,
    ObjectiveTypeDirtUnload	
};
