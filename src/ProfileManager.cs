/*
 * Keeps game save data in files under Application.persistentDataPath: one global file at the root,
 * and a set of per-profile files under User/<profile>/. Other components register a
 * RegisteredGameData, which carries an id and load, save and reset callbacks, against one of these
 * files; registrations are grouped by file name without extension. Saving runs each save callback
 * into its own byte array, collects the arrays in a dictionary keyed by manager id, serializes the
 * dictionary and passes it through DataTransform.Encrypt into the file. Loading reverses these
 * steps and gives each registrant its own bytes, or calls its reset callback when its entry or the
 * file is missing. Awake builds the path tables and the profile list, Start loads every file, and
 * quitting saves every file; the selected profile decides which folder the user-file paths point
 * to.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using RenvoTec;

public class ProfileManager : BaseManager {
	public const string m_RepertoryUser = "User/";

	// Manager id
	public enum ManagerId {
		/// <summary>
		/// Unregister and the partial methods find a registration by comparing its managerId with
		/// the ToString name of one of these values.
		/// </summary>
		Progression,
		Tutorial,
		Achievement,
		Options,
		Localization,
		Goal,
		Upgrades,
		DLC,
		Bundle,
		CurrentUser,
		Profile,
		Freeze
	};

	private const float m_FileVersion = 0.01f; //Version actuelle de la sauvegarde, utile pour le retro-compatibiliter
	private const float m_CompatibleVersion = 0.01f; //Version minimale pour la retro-compatibilité

	public static bool s_OldSaveGame = false;
	public string m_SaveFileName = "SaveGameFile";
	public string m_SaveFileExtension = ".svg";
	public string m_SaveGlobalFileName = "GlobalFile";
	public string m_SaveGlobalFileExtension = ".svg";

	public static int SaveVersion = 1;

	//Les fichiers globals
	public enum GlobalFiles{
		/// <summary>
		/// The value name is both the file name on disk and the key of its registration group. The
		/// bulk methods get the value back from that key with Enum.Parse, and the (int) value
		/// indexes m_filePathGlobal.
		/// </summary>
		GlobalFile //Le fichier contient les éléments du fichier global root/save/GlobalFile.svg
	}

	//Les fichiers User
	public enum UserFiles{
		/// <summary>
		/// These names share one registration dictionary with GlobalFiles, keyed by file name
		/// alone, so a name used in both enums would merge the two groups. The key holds no profile
		/// name, so one group of registrants serves every profile's copy of the file.
		/// </summary>
		UserFile, //Fichier contenant toutes les informations d'un user (language etc..)
		ProgressLevelUser, //fichier contenant toutes les infos relatives à la progression en level
		Inventory //contient les boutiques: dlc, gags...
	}

	/// <summary>
	/// Key is the file name without extension, for example "Inventory" for
	/// User/&lt;profile&gt;/Inventory.svg. The current profile is applied only when a full path is
	/// built.
	/// </summary>
	private Dictionary<string, List<RegisteredGameData> > m_GameDataCallbackList;
	
	public SortedList m_GameDataList;
	public SortedList m_GameGlobalDataList;
	
	/// <summary>
	/// Holds the stream opened by the load, partial-save and manual methods; each of them closes it
	/// in a finally block within the same call.
	/// </summary>
	private FileStream fs;

	/// <summary>
	/// Starts as "Guess", so until SelectProfile runs, user files resolve to User/Guess/. It
	/// becomes null when the current profile is destroyed, and then every user-file method does
	/// nothing.
	/// </summary>
	private string m_CurrentProfile = "Guess";

	/// <summary>
	/// Starts true and is only overwritten by LoadGameGlobal. LoadDataRessource creates the User
	/// folder while it is true.
	/// </summary>
	private bool m_FirstLoad = true;

	/// <summary>
	/// Holds the names of the subfolders of User/ found at Awake, plus the names added later by
	/// SelectProfile.
	/// </summary>
	private List<string> m_ProfileList;

	private static ProfileManager m_Instance;

	/// <summary>
	/// Refers to the first ProfileManager that ran Awake, and is null after that instance is
	/// destroyed.
	/// </summary>
	public static ProfileManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	public bool FirstLoad { get { return m_FirstLoad; } }
	
	public void OnApplicationQuit()
	{
		SaveAllFiles();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if(m_Instance == this)
			m_Instance = null;
	}
	
	/// <summary>
	/// Builds the path tables here so they exist before other components register. The public
	/// Register overloads drop a registration without notice while m_filePathGlobal is still null.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		if(m_Instance == null)
			m_Instance = this;
		
		m_GameDataList = new SortedList();
		m_GameGlobalDataList = new SortedList();
		m_GameDataCallbackList = new Dictionary<string, List<RegisteredGameData> >();
		LoadProfileList();
		SetFilePath();
	}

	protected void Start()
	{
		// Loading waits for Start so that components which registered in their own Awake or Start
		// (created before this one) are included in the first load of the files.
		InitProfileManager();
	}

	/// <summary>
	/// Loads before LoadDataRessource, so m_FirstLoad has already been read from the global file
	/// when it is checked. This holds only if Register() was called on this instance.
	/// </summary>
	public void InitProfileManager(){
		LoadAllFiles();
		LoadDataRessource();
	}

	//Use this function to manage pause Game
    public void OnApplicationFocus( bool focus ) {
	}

	public void OnApplicationPause( bool pause )
	{
	}

	/// <summary>
	/// m_FirstLoad is written to and read from the global file only after this call; the class's
	/// own Awake and Start do not make it.
	/// </summary>
	public void Register()
	{
		Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.Profile, LoadGameGlobal, SaveGameGlobal, ResetDataGlobal), GlobalFiles.GlobalFile);
	}
	
	public void UnRegister()
	{
		Instance.Unregister(ManagerId.Profile, GlobalFiles.GlobalFile);
	}
	
	//Reset all variable used and saved/load..
	public void ResetDataGlobal()
	{
	}
	
	//Save your variable here
	public void SaveGameGlobal(BinaryWriter ao_OutputStream)
	{
		// LoadGameGlobal must read the same values in the same order, because this registrant's
		// bytes are later read back as a separate stream.
		DravatroSerializer<bool>.Write(ao_OutputStream, m_FirstLoad);
	}
	
	//Load your variable here
	public void LoadGameGlobal(BinaryReader ao_InputStream)
	{
		DravatroSerializer<bool>.Read(ao_InputStream, ref m_FirstLoad);
	}

	//------------- Init our path -------------------
	private string[] m_filePathGlobal; //Tableau contenant tous les filepaths (Global info)
	private string[] m_filePathUsers; //Tableau contenant tous les chemins d'accès vers les infos relative à un user
	
	private void SetFilePath()
	{
		string pathRepUser = Application.persistentDataPath + "/" + m_RepertoryUser; //Root/User/
		string pathGlobal = Application.persistentDataPath; //Root/

		//Remplissage du tableau de fichier global
		System.Array tabGlbFiles = System.Enum.GetValues(typeof(GlobalFiles)) ;
		m_filePathGlobal = new string[tabGlbFiles.Length];
		
		for (int i =0 ; i < m_filePathGlobal.Length; i++)
		{
			m_filePathGlobal[i] = pathGlobal + "/" + tabGlbFiles.GetValue(i).ToString() + m_SaveGlobalFileExtension;
		}
		
		//Remplissage du tableau de fichier user
		System.Array tabUserFiles = System.Enum.GetValues(typeof(UserFiles)) ;
		m_filePathUsers = new string[tabUserFiles.Length];
		
		for (int i =0 ; i < m_filePathUsers.Length; i++)
		{//Root/User/ProfileID/file
			m_filePathUsers[i] = pathRepUser + "/@CurProf/" + tabUserFiles.GetValue(i).ToString() + m_SaveFileExtension;
		}
	}
	
	//Create directory if not exist
	private void SetDirectory()
	{
		Directory.CreateDirectory(Application.persistentDataPath + "/" + m_RepertoryUser);
	}
	
	private void DeleteDirectory()
	{
		Directory.Delete(Application.persistentDataPath + "/" + m_RepertoryUser);
	}
	
	//Create directory if not exist
	private void SetDirectoryUser()
	{
		// Creates User/<current profile>; CreateDirectory does nothing if the folder already
		// exists.
		Directory.CreateDirectory(Application.persistentDataPath + "/" + m_RepertoryUser + m_CurrentProfile);
	}
	
	private void DeleteDirectoryUser(string i_ProfileName)
	{
		// The recursive delete removes all of the profile's files. Directory.Delete throws if the
		// folder does not exist; by that point DestroyProfile has already removed the name from
		// the list.
		Directory.Delete(Application.persistentDataPath + "/" + m_RepertoryUser + i_ProfileName, true);
	}

	private string SetUserPath(string s)
	{
		// With m_CurrentProfile "Guess", ".../User//@CurProf/UserFile.svg" becomes
		// ".../User//Guess/UserFile.svg".
		return s.Replace("@CurProf", m_CurrentProfile);
	}
	
	//------------- External call -------------------
	//External register
	public void Register(RegisteredGameData i_reg, GlobalFiles g)
	{
		// Out-of-range values and calls made before SetFilePath are ignored without notice.
		if(m_filePathGlobal != null && (int)g < m_filePathGlobal.Length)
			Register(i_reg, m_filePathGlobal[(int)g]);
	}

	public void Unregister(ManagerId idMan, GlobalFiles g)
	{
		if(m_filePathGlobal != null && (int)g < m_filePathGlobal.Length)
			Unregister(idMan.ToString(), m_filePathGlobal[(int)g]);
	}
	
	//External register
	public void Register(RegisteredGameData i_reg, UserFiles u)
	{
		// The path is resolved with the current profile, but Register keeps only the file name.
		// The profile active at registration time therefore has no lasting effect.
		if(m_filePathUsers != null && (int)u < m_filePathUsers.Length)
			Register(i_reg, SetUserPath(m_filePathUsers[(int)u]));
	}
	
	public void Unregister(ManagerId idMan, UserFiles u)
	{
		if(m_filePathUsers != null && (int)u < m_filePathUsers.Length)
			Unregister(idMan.ToString(), SetUserPath(m_filePathUsers[(int)u]));
	}

	/// <summary>
	/// Checks only that a name is set, not that its folder exists.
	/// </summary>
	public bool IsProfileExist()
	{
		if(string.IsNullOrEmpty(m_CurrentProfile))
			return false;

		return true;
	}

	//-----------------TOP USED-----------------------

	public List<string> GetProfileList()
	{
		return m_ProfileList;
	}

	public void SelectProfile(string i_ProfileName)
	{
		//Si on ne le trouve pas on crée un new
		string strHasCurrentProfile = m_ProfileList.Find(delegate(string Profile) { return Profile == i_ProfileName; } );

		// A new profile gets its folder, and every user-file registrant is reset to defaults
		// instead of loaded; nothing is written for it until a user-file save. In both branches
		// the in-memory data of the previous profile is replaced without being saved here, so it
		// has to be saved before this call to keep it.
		if(strHasCurrentProfile == null){
			m_ProfileList.Add(i_ProfileName);
			m_CurrentProfile = i_ProfileName;
			SetDirectoryUser();
			ResetUserFiles();
		} else {
			m_CurrentProfile = i_ProfileName;
			LoadUserFiles();
		}

		SaveGlobalFiles();
	}
	
	public bool DestroyProfile(string i_ProfileName)
	{
		// Remove returns false for an unknown name; in that case the disk is left untouched.
		if(m_ProfileList.Remove(i_ProfileName))
		{
			// Clearing the current profile turns the user-file methods into no-ops until
			// SelectProfile runs again.
			if(m_CurrentProfile == i_ProfileName)
				m_CurrentProfile = null;

			DeleteDirectoryUser(i_ProfileName);
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Every subfolder of User/ counts as a profile, named by its folder name; plain files in User/
	/// are ignored.
	/// </summary>
	private void LoadProfileList()	{
		m_ProfileList = new List<string>();
		
		if(Directory.Exists(Application.persistentDataPath + "/"+ m_RepertoryUser) )
		{
			string[] strDir = Directory.GetDirectories(Application.persistentDataPath + "/"+ m_RepertoryUser);
			
			foreach( string item in strDir)
			{
				m_ProfileList.Add(Path.GetFileName(item));
			}
		}
	}

	//------------- Reset -------------------
	//Reset all files
	public void ResetAllFiles()
	{
		ResetGlobalFiles();
		
		if(m_CurrentProfile != null)
			ResetUserFiles();
	}
	
	public void ResetGlobalFiles()
	{
		// Loops over the registration groups, not over the enum values, so files that nobody
		// registered for are never touched. Enum.IsDefined with a string sorts each key into the
		// global or the user set; a group emptied by Unregister is still processed.
		foreach (var item in m_GameDataCallbackList.Keys) {
			if(Enum.IsDefined(typeof(GlobalFiles), item))
			{
				GlobalFiles i = (GlobalFiles)System.Enum.Parse(typeof(GlobalFiles), item);
				ResetDataFile(i);
			}
		}
	}
	
	public void ResetUserFiles()
	{
		if(m_CurrentProfile != null){
			foreach (var item in m_GameDataCallbackList.Keys) {
				if(Enum.IsDefined(typeof(UserFiles), item))
				{
					UserFiles i = (UserFiles)System.Enum.Parse(typeof(UserFiles), item);
					ResetDataFile(i);
				}
			}
		}
	}
	
	//Reset selected file
	public void ResetDataFile(GlobalFiles g)
	{
		// No bounds check is made here; the private overload throws KeyNotFoundException when no
		// group exists for the file.
		ResetDataFile(m_filePathGlobal[(int)g]);
	}
	
	public void ResetDataFile(UserFiles u)
	{
		if(m_CurrentProfile != null)
			ResetDataFile(SetUserPath(m_filePathUsers[(int)u]));
	}
	
	//Receive the manager id in param and the GlobalFile
	public void ResetPartialFile(GlobalFiles g, ManagerId manId)
	{
		ResetPartialFile(m_filePathGlobal[(int)g], manId.ToString());
	}
	
	//Receive the manager id in param and the UserFile
	public void ResetPartialFile(UserFiles u, ManagerId manId)
	{
		if(m_CurrentProfile != null)
			ResetPartialFile(SetUserPath(m_filePathUsers[(int)u]), manId.ToString());
	}
	
	//------------- Save -------------------
	//Save all files
	public void SaveAllFiles()
	{
		SaveGlobalFiles();
		
		if(m_CurrentProfile != null)
			SaveUserFiles();
	}
	
	public void SaveGlobalFiles()
	{
		foreach (var item in m_GameDataCallbackList.Keys) {
			if(Enum.IsDefined(typeof(GlobalFiles), item))
			{
				GlobalFiles i = (GlobalFiles)System.Enum.Parse(typeof(GlobalFiles), item);
				SaveDataToFile(i);
			}
		}
	}
	
	public void SaveUserFiles()
	{
		if(m_CurrentProfile != null){
			foreach (var item in m_GameDataCallbackList.Keys) {
				if(Enum.IsDefined(typeof(UserFiles), item))
				{
					UserFiles i = (UserFiles)System.Enum.Parse(typeof(UserFiles), item);
					SaveDataToFile(i);
				}
			}
		}
	}
	
	//Save selected file
	public void SaveDataToFile(GlobalFiles g)
	{
		if(m_filePathGlobal != null && (int)g < m_filePathGlobal.Length)
			SaveDataToFile(m_filePathGlobal[(int)g]);
	}
	
	public void SaveDataToFile(UserFiles u)
	{
		if(m_CurrentProfile != null && m_filePathUsers != null && (int)u < m_filePathUsers.Length)
			SaveDataToFile(SetUserPath(m_filePathUsers[(int)u]));
	}
	
	//Receive the manager id in param and the specified GlobalFile
	public void SavePartialFile(GlobalFiles g, ManagerId manId)
	{
		if(m_filePathGlobal != null && (int)g < m_filePathGlobal.Length)
			SavePartialFile(m_filePathGlobal[(int)g], manId.ToString());
	}
	
	//Receive the manager id in param and the UserFile
	public void SavePartialFile(UserFiles u, ManagerId manId)
	{
		if(m_CurrentProfile != null && m_filePathUsers != null && (int)u < m_filePathUsers.Length)
			SavePartialFile(SetUserPath(m_filePathUsers[(int)u]), manId.ToString());
	}

	//------------- Load -------------------
	public void LoadDataRessource()
	{
		// Creates the User folder only while m_FirstLoad is true.
		if(m_FirstLoad)
			SetDirectory();
	}

	//Load all files
	public void LoadAllFiles()
	{
		LoadGlobalFiles();
		
		if(m_CurrentProfile != null)
			LoadUserFiles();
	}

	public void LoadGlobalFiles()
	{
		foreach (var item in m_GameDataCallbackList.Keys) {
			if(Enum.IsDefined(typeof(GlobalFiles), item))
			{
				GlobalFiles i = (GlobalFiles)System.Enum.Parse(typeof(GlobalFiles), item);
				LoadDataFromFile(i);
			}
		}
	}

	public void LoadUserFiles()
	{
		if(m_CurrentProfile != null){
			foreach (var item in m_GameDataCallbackList.Keys) {
				if(Enum.IsDefined(typeof(UserFiles), item))
				{
					UserFiles i = (UserFiles)System.Enum.Parse(typeof(UserFiles), item);
					LoadDataFromFile(i);
				}
			}
		}
	}
	
	//Load selected file
	public void LoadDataFromFile(GlobalFiles g)
	{
		if(m_filePathGlobal != null && (int)g < m_filePathGlobal.Length)
			LoadDataFromFile(m_filePathGlobal[(int)g]);
	}
	
	public void LoadDataFromFile(UserFiles u)
	{
		if(m_CurrentProfile != null && m_filePathUsers != null && (int)u < m_filePathUsers.Length)
			LoadDataFromFile(SetUserPath(m_filePathUsers[(int)u]));
	}
	
	//Receive the manager id in param and the specified GlobalFile
	public void LoadPartialFromFile(GlobalFiles g, ManagerId manId)
	{
		LoadPartialFromFile(m_filePathGlobal[(int)g], manId.ToString());
	}
	
	//Receive the manager id in param and the UserFile
	public void LoadPartialFromFile(UserFiles u, ManagerId manId)
	{
		if(m_CurrentProfile != null)
			LoadPartialFromFile(SetUserPath(m_filePathUsers[(int)u]), manId.ToString());
	}


	//FONCTIONS PRIVATE
	
	//Register to the used path to save
	private void Register(RegisteredGameData i_reg, string i_path)
	{
		// Example: ".../GlobalFile.svg" gives the key "GlobalFile". Registering the same id twice
		// adds a second entry, and a full save then fails on the duplicate dictionary key.
		string str = Path.GetFileNameWithoutExtension(i_path);

		if(!m_GameDataCallbackList.ContainsKey(str))
			m_GameDataCallbackList.Add(str, new List<RegisteredGameData>());

		m_GameDataCallbackList[str].Add(i_reg);
	}

	private void Unregister(string idMan, string i_path)
	{
		string str = Path.GetFileNameWithoutExtension(i_path);

		if(m_GameDataCallbackList.ContainsKey(str))
		{
            List<RegisteredGameData> o = m_GameDataCallbackList[str];
            // Only the first registration with a matching id is removed; the break stops the loop
            // before the cached count could go stale.
            for(int i = m_GameDataCallbackList[str].Count, j = 0; j < i; ++j)
			{
				if(o[j].managerId == idMan)
				{
					o.Remove(o[j]);
					break;
				}
			}
		}
	}
	
	//FONCTION pour le Reset ok
	private void ResetDataFile(string i_path)
	{
		string str = Path.GetFileNameWithoutExtension(i_path);
		// Throws KeyNotFoundException if nothing has registered for this file.
		List<RegisteredGameData> li = m_GameDataCallbackList[str];
		for(int i = li.Count, j = 0; j < i; ++j)
		{
			if(li[j].m_resetFunction != null){
				li[j].m_resetFunction();
			}
		}
	}
	
	//FONCTION pour le Reset ok
	private void ResetPartialFile(string i_path, string manId)
	{
		string str = Path.GetFileNameWithoutExtension(i_path);
		List<RegisteredGameData> li = m_GameDataCallbackList[str];
		
		for(int i = li.Count, j = 0; j < i; ++j)
		{
			// Only the first registration with this id is reset.
			if(li[j].managerId == manId)
			{
				if(li[j].m_resetFunction != null){
					li[j].m_resetFunction();//Reset
				}
				
				break;
			}
		}
	}
	
	//FONCTION pour la sauvegarde ok
	private void SaveDataToFile(string i_path)
	{
		try
		{
			// Errors while creating the folder are swallowed; the FileStream below then throws if
			// the folder is still missing.
			if(!Directory.Exists(Path.GetDirectoryName(i_path))) {
				Directory.CreateDirectory(Path.GetDirectoryName(i_path));
			}
		}
		catch {}
		
		// Each registrant's output is kept as a separate byte array, so on load each reader sees
		// only its own bytes and cannot read into another registrant's data.
		Dictionary<string, byte[]> l_Datas = new Dictionary<string, byte[]>();

		string str = Path.GetFileNameWithoutExtension(i_path);
		List<RegisteredGameData> li = m_GameDataCallbackList[str];
		
		for(int i = li.Count, j = 0; j < i; ++j)
		{
			if(li[j].m_saveFunction != null)
			{
				using (MemoryStream stream = new MemoryStream())
				{
					using (BinaryWriter bw = new BinaryWriter(stream))
					{
						li[j].m_saveFunction(bw);
						// Two registrants with the same managerId make Add throw. That happens
						// before the file is opened, so the previous file stays intact.
						l_Datas.Add(li[j].managerId, stream.ToArray());
					}
				}
			}
		}
		
		// FileMode.Create truncates the existing file. It is opened only after every save callback
		// has run, so a callback failure never touches it.
		FileStream fs = new FileStream(i_path, FileMode.Create);
		MemoryStream stream3 = new MemoryStream();
		try {
			BinaryWriter bw = new BinaryWriter(stream3);
			
			DravatroSerializer<Dictionary<string, byte[]>, string, byte[]>.Write(bw, l_Datas);
			// Writing left the buffer's position at its end, so it is rewound before being handed
			// to DataTransform.Encrypt as input.
			stream3.Seek(0, SeekOrigin.Begin);
			DataTransform.Encrypt(stream3, fs);
			bw.Close();
		}
		catch (Exception)
		{
			throw;
		} finally
		{
			fs.Close();
			stream3.Close();
		}
	}


	//FONCTION pour la sauvegarde d'un element particulier (partielle) ok
	private void SavePartialFile(string i_path, string manId)
	{
		try
		{
			if(!Directory.Exists(Path.GetDirectoryName(i_path))) {
				Directory.CreateDirectory(Path.GetDirectoryName(i_path));
			}
		}
		catch {}
		
		//Recuperation de la sauvegarde entiere dans un fichier stream
		try
		{
			// A partial save needs an existing file. If the file cannot be opened it returns
			// without writing anything, so the first save of a file has to be a full one.
			fs = File.OpenRead(i_path);
		}
		catch
		{
			return;
		}
		MemoryStream stream2 = new MemoryStream();
		Dictionary<string, byte[]> l_Datas = new Dictionary<string, byte[]>();
		try {
			// A decrypt or read failure propagates after both streams are closed; the file on disk
			// is left unchanged.
			DataTransform.Decrypt(fs, stream2);
			using (BinaryReader br = new BinaryReader(stream2))
			{
				DravatroSerializer<Dictionary<string, byte[]>, string, byte[]>.Read(br, ref l_Datas);
			}
		} finally
		{
			fs.Close();
			stream2.Close();
		}

		string str = Path.GetFileNameWithoutExtension(i_path);
		List<RegisteredGameData> li = m_GameDataCallbackList[str];
		
		for(int i = li.Count, j = 0; j < i; ++j)
		{
			if(li[j].managerId == manId)
			{
				if(li[j].m_saveFunction != null)
				{
					using (MemoryStream stream = new MemoryStream())
					{
						using (BinaryWriter bw = new BinaryWriter(stream))
						{
							li[j].m_saveFunction(bw);
						}
						// Only this manager's entry is replaced or added, and every other stored
						// entry is written back as read. If manId is not registered or has no save
						// callback, the file is rewritten with the same entries.
						if(l_Datas.ContainsKey(manId))
							l_Datas[manId] = stream.ToArray();
						else
							l_Datas.Add(manId, stream.ToArray());
					}
				}
				
				break;
			}
		}
		
		MemoryStream stream3 = new MemoryStream();
		fs = new FileStream(i_path, FileMode.Create);
		try {

			BinaryWriter bw = new BinaryWriter(stream3);
			
			DravatroSerializer<Dictionary<string, byte[]>, string, byte[]>.Write(bw, l_Datas);
			stream3.Seek(0, SeekOrigin.Begin);
			DataTransform.Encrypt(stream3, fs);
			bw.Close();
		}
		catch (Exception)
		{
			throw;
		} finally
		{
			fs.Close();
			stream3.Close();
		}
	}
	
	//FONCTION pour la sauvegarde manuelle ok
	private void SaveManualMode(string i_path, string id, Callback<BinaryWriter> callSave, bool erase)
	{
		// Writes an entry under any id with a callback that need not be registered. With erase
		// true, the whole file is replaced by this single entry.
		if(callSave == null)
			return;
		
		try
		{
			if(!Directory.Exists(Path.GetDirectoryName(i_path))) {
				Directory.CreateDirectory(Path.GetDirectoryName(i_path));
			}
		}
		catch {}
		
		Dictionary<string, byte[]> l_Datas;

		if(!erase){
			//Recuperation des datas deja enregistrer
			try
			{
				fs = File.OpenRead(i_path);
			}
			catch
			{
				// Without erase, nothing is written when the file cannot be opened.
				return;
			}
			MemoryStream stream2 = new MemoryStream();
			//Deserialisation
			l_Datas = new Dictionary<string, byte[]>();
			try {
				DataTransform.Decrypt(fs, stream2);
				using (BinaryReader br = new BinaryReader(stream2))
				{
					DravatroSerializer<Dictionary<string, byte[]>, string, byte[]>.Read(br, ref l_Datas);
				}
			} finally
			{
				fs.Close();
				stream2.Close();
			}

			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(stream))
				{
					callSave(bw);
				}
				if(l_Datas.ContainsKey(id))
					l_Datas[id] = stream.ToArray();
				else
					l_Datas.Add(id, stream.ToArray());
			}
		}else{
			l_Datas = new Dictionary<string, byte[]>();
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(stream))
				{
					callSave(bw);
				}
				l_Datas.Add(id, stream.ToArray());
			}
		}

		//Seriarisation
		MemoryStream stream3 = new MemoryStream();
		fs = new FileStream(i_path, FileMode.Create);
		try {
			BinaryWriter bw = new BinaryWriter(stream3);
			
			DravatroSerializer<Dictionary<string, byte[]>, string, byte[]>.Write(bw, l_Datas);
			stream3.Seek(0, SeekOrigin.Begin);
			DataTransform.Encrypt(stream3, fs);
			bw.Close();
		}
		catch (Exception)
		{
			throw;
		} finally
		{
			fs.Close();
			stream3.Close();
		}
	}
	
	//FONCTION pour le chargement ok
	private void LoadDataFromFile(string i_path)
	{
		// Here the group must exist before the try: a missing key throws KeyNotFoundException even
		// from the not-found branch.
		string str = Path.GetFileNameWithoutExtension(i_path);
		try
		{
			fs = File.OpenRead(i_path);
		}
		catch//(File Not found)
		{
			// A file that cannot be opened resets every registrant of the group to its defaults.
			List<RegisteredGameData> li = m_GameDataCallbackList[str];
			for(int i = li.Count, j = 0; j < i; ++j)
			{
				if(li[j].m_resetFunction != null){
					li[j].m_resetFunction();
				}
			}

			return;
		}
		
		if (fs != null)
		{
			MemoryStream stream = new MemoryStream();
			// A failure while decrypting or reading resets every registered step to its defaults,
			// as a missing file does.
			try{
				DataTransform.Decrypt(fs, stream);
				Dictionary<string, byte[]> l_Datas = new Dictionary<string, byte[]>();
				using (BinaryReader br = new BinaryReader(stream))
				{
					DravatroSerializer<Dictionary<string, byte[]>, string, byte[]>.Read(br, ref l_Datas);
				}
				
				List<RegisteredGameData> li = m_GameDataCallbackList[str];
				for(int i = li.Count, j = 0; j < i; ++j)
				{
					// A registrant with no stored entry is reset rather than loaded. Example: a
					// file saved with only Progression resets a newly registered Tutorial
					// registrant.
					if(l_Datas.ContainsKey(li[j].managerId))
					{
						if(li[j].m_loadFunction != null){
							using (MemoryStream mstream = new MemoryStream(l_Datas[li[j].managerId]))
							{
								using (BinaryReader breader = new BinaryReader(mstream))
								{
									li[j].m_loadFunction(breader);
								}
							}
							
						}
					}else if(li[j].m_resetFunction != null){
						li[j].m_resetFunction();
					}
				}
			}
			catch{
				// This also catches exceptions thrown by load callbacks, so registrants that had
				// already loaded are reset as well.
				ResetDataFile(i_path);
			}
			finally{
				stream.Close();
				fs.Close();
			}
		}
	}
	
	//FONCTION pour le chargement d'un element particulier (totalement ou partiellement) PARTIAL
	private void LoadPartialFromFile(string i_path, string manId)
	{
		//recuperation de la sauvegarde entiere dans un fichier stream
		try
		{
			// Unlike the full load, a missing file here returns without resetting anyone.
			fs = File.OpenRead(i_path);
		}
		catch//(File Not found) 
		{
			return;
		}

		if (fs != null)
		{
			MemoryStream stream2 = new MemoryStream();
			Dictionary<string, byte[]> l_Datas = new Dictionary<string, byte[]>();
			try {
				DataTransform.Decrypt(fs, stream2);
				using (BinaryReader br = new BinaryReader(stream2))
				{
					DravatroSerializer<Dictionary<string, byte[]>, string, byte[]>.Read(br, ref l_Datas);
				}
			} finally
			{
				stream2.Close();
				fs.Close();
			}

			string str = Path.GetFileNameWithoutExtension(i_path);
			List<RegisteredGameData> li = m_GameDataCallbackList[str];
			for(int i = li.Count, j = 0; j < i; ++j)
			{
				if(li[j].managerId == manId)
				{
					if(li[j].m_loadFunction != null){
						// The file must already hold an entry for manId; otherwise the indexer
						// throws KeyNotFoundException, and this method does not catch it.
						using (MemoryStream mstream = new MemoryStream(l_Datas[li[j].managerId]))
						{
							using (BinaryReader breader = new BinaryReader(mstream))
							{
								li[j].m_loadFunction(breader);
							}
						}
						
					}
					
					break;
				}
			}
		}
	}
	
	//FONCTION pour le chargement manual
	private void LoadManualMode(string i_path, string id, Callback<BinaryReader> callLoad)
	{
		// Reads one entry by id into a callback that need not be registered. It does nothing if
		// the callback is null, the file cannot be opened or the id is absent; decrypt errors
		// propagate.
		if(callLoad == null)
			return;
		
		//Recuperation de la sauvegarde entiere dans un fichier stream
		try
		{
			fs = File.OpenRead(i_path);
		}
		catch//(File Not found) 
		{
			return;
		}
		if (fs != null)
		{
			MemoryStream stream2 = new MemoryStream();
			Dictionary<string, byte[]> l_Datas = new Dictionary<string, byte[]>();
			try {
				DataTransform.Decrypt(fs, stream2);
				using (BinaryReader br = new BinaryReader(stream2))
				{
					DravatroSerializer<Dictionary<string, byte[]>, string, byte[]>.Read(br, ref l_Datas);
				}
			} finally
			{
				stream2.Close();
				fs.Close();
			}
			
			if(l_Datas.ContainsKey(id))
			{
				using (MemoryStream mstream = new MemoryStream(l_Datas[id]))
				{
					using (BinaryReader breader = new BinaryReader(mstream))
					{
						callLoad(breader);
					}
				}
				
			}
		}
	}
}
