/*
 * Holds only named string keys and no methods, grouped for role details, charge fields, account
 * switching, gift codes and SDK tagging. They are public static fields rather than const or
 * readonly, so any code can reassign a key at run time and every reader then sees the new value.
 */
using UnityEngine;

public class GameMiniData  
{
	public static string SDK_UID = "Game_Sdk_Uid";
	public static string GAME_UID = "Game_Used_Uid";
	public static string SERVER_ID = "Game_Server_Id";
	public static string SERVER_NAME = "Game_Server_Name";
	public static string ROLE_NAME = "Game_Role_Name";
	public static string ROLE_LEVEL = "Game_Role_Level";
	public static string ROLE_JOB = "Game_Role_Job";
	public static string ROLE_SEX = "Game_Role_Sex";
	public static string ROLE_GUILD_NAME = "Game_Role_Guild_Name";
	public static string ROLE_VIP_LEVEL = "Game_Role_Vip_Level";
	public static string ROLE_GAME_MONEY = "Game_Role_Money";
	public static string ROLE_ID = "Game_Role_Id";
	public static string ROLE_CREATE_TIME = "Game_Role_Create_Time";
	public static string ROLE_PREVIOUS_LEVEL_TIME = "Game_Role_Previous_Level_Time";
	public static string ROLE_IS_CHILD = "Game_Role_Is_Child";
	
	public static string CHARGE_CPID = "Game_Charge_Cpid";
	public static string CHARGE_MONEY = "Game_Charge_Money";
	public static string CHARGE_COINNUM = "Game_Charge_CoinNum";
	
	public static string GAME_CHARGE_COINTYPE = "Game_Charge_CoinType";
	public static string CHARGE_EXTRA_INFO = "Game_Charge_Extra_Info";
	public static string SWITCH_ACCOUNT_OPTION = "Game_Switch_Account_Option";
	
	public static string EXCHANGE_GIFT_CODE = "Game_Exchange_Gift_Code";
	
	public static string TEST_CHARGE_COINNUM ="Test_Game_Charge_CoinNum";
	
	/// <summary>
	/// Unlike most of the keys here, this value carries no Game_ or Test_ prefix.
	/// </summary>
	public static string GET_SDK_TAG = "Sdk";
	
	public static string ACCOUNT_NICK_NAME = "Account_Nick_Name";
	
}
