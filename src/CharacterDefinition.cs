/// <summary>
/// A serializable reward item that adds a character prefab and three settings.
/// </summary>
[System.Serializable]
public class CharacterDefinition : RewardItem
{
	public GameEngineAnimatedCharacter prefabAnimatedCharacter;
	public float rotationOffsetY;
	public float positionffsetY;
	public bool hasCape;
}
