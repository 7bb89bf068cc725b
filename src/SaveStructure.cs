/// <summary>
/// The record that GameSaveLoad writes to SaveData.xml and reads back.
/// </summary>
public class SaveStructure
{
	public struct PlayerStatsStruct
	{
		public string ID;
		public string Name;
		public int Score;
		public int Level;
		public int CityHealth;
		public int MeteorCountModifier;
		public int StationUpgradeLevel;
		public int MissileCountUpgradeLevel;
		public bool LeftStationAlive;
		public bool CenterStationAlive;
		public bool RightStationAlive;
		public bool MLU1, MLU2, MLU3, MLU4;
		public bool SLU1, SLU2, SLU3, SLU4;
	}
}
