using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace PathOfKingArthur
{
	/// <summary>
	/// Provides methods to serialize and deserialize an instance of SaveGame
	/// to a reusable file based on the name of a player's character.The assumption is that the chosed StorageContainer is only for one save of a player.  If you are going to have
    /// multiple save games you would need to change the filenames
	/// </summary>
	public class Save
	{
		/// <summary>
		/// Every public field is written to the XML save file, so renaming or removing one stops
		/// older saves from reading it back.
		/// </summary>
		public struct SaveGameData
		{		
            public int MapX;
            public int MapY;
            public int gold;
            public string CharacterName;
            public string playersArmyString;
            public string initialPosition;

            public bool angel;
            public bool archer;
            public bool Bors;
            public bool catapult;
            public bool cat;
            public bool dog;
            public bool druid;
            public bool fairy; 
            public bool fisherking;
            public bool Galahad; 
            public bool Gawain;
            public bool hornedhelmet;
            public bool Kay;
            public bool Lancelot; 
            public bool Merlin; 
            public bool mountedknight;
            public bool nurse;
            public bool Percival; 
            public bool princess;
            public bool queen; 
            public bool soldier;
            public bool trainer;
            public bool warlock; 
            public bool Ywain; 
            public string troopOrder;
            public string levelVisited;
		}

		public Save.SaveGameData Data;

		public Save()
		{
			Data = new SaveGameData();
            Data.troopOrder = "";

		}
        /// <summary>
        /// Lists character names from every save in the container whose file name contains this
        /// user's ID followed by a dash.
        /// </summary>
        public static List<string> LoadAvailableSavedGames(StorageDevice device, string userID)
        {
            // Open a storage container.
            IAsyncResult result = device.BeginOpenContainer("Path of King Arthur", null, null);

            // Wait for the WaitHandle to become signaled.
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = device.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();
            string[] files=container.GetFileNames();
            List<string> availableChars = new List<string>();
            
            try
            {
                foreach (string filename in files)
                {
                    if (container.FileExists(filename))
                    {
                        //we have a valid file so read it
                        SaveGameData data;
                        using (Stream stream = container.OpenFile(filename, FileMode.Open))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                            data = (SaveGameData)serializer.Deserialize(stream);
                        }
                        // The entry with this exact name is a speed time record, not a playable
                        // character, so it is left out of the list.
                        if ((data.CharacterName).ToString() != "SpeedTimeRecord5827465" && filename.Contains(userID+"-"))
                        {
                            availableChars.Add(data.CharacterName);
                        }
                    }
                }
            }
            finally
            {
                container.Dispose();
            }
            return availableChars;
        }
        public void SaveGame(StorageDevice device, SaveGameData saveGameData, PlayerIndex playerIndex, string userID)
        {

            IAsyncResult result;
            // Without a device the player is asked to pick one; EndShowSelector waits for that
            // pick to finish.
            if (device == null)
            {
                result = StorageDevice.BeginShowSelector(playerIndex, null, null);
                device = StorageDevice.EndShowSelector(result);
            }
            // This copy fills the Data field, but the file below is written from the saveGameData
            // argument.
            Data.MapX = saveGameData.MapX;
            Data.MapY = saveGameData.MapY;
            Data.CharacterName = saveGameData.CharacterName;
            Data.gold = saveGameData.gold;
            Data.playersArmyString = saveGameData.playersArmyString;
            Data.initialPosition = saveGameData.initialPosition;

            Data.angel=saveGameData.angel;
            Data.archer = saveGameData.archer;
            Data.Bors = saveGameData.Bors;
            Data.catapult = saveGameData.catapult;
            Data.cat = saveGameData.cat;
            Data.dog = saveGameData.dog;
            Data.druid = saveGameData.druid;
            Data.fairy = saveGameData.fairy;
            Data.fisherking = saveGameData.fisherking;
            Data.Galahad = saveGameData.Galahad;
            Data.Gawain = saveGameData.Gawain;
            Data.hornedhelmet = saveGameData.hornedhelmet;
            Data.Kay = saveGameData.Kay;
            Data.Lancelot = saveGameData.Lancelot;
            Data.Merlin = saveGameData.Merlin;
            Data.mountedknight = saveGameData.mountedknight;
            Data.nurse = saveGameData.nurse;
            Data.Percival = saveGameData.Percival;
            Data.princess = saveGameData.princess;
            Data.queen = saveGameData.queen;
            Data.soldier = saveGameData.soldier;
            Data.trainer = saveGameData.trainer;
            Data.warlock = saveGameData.warlock;
            Data.Ywain = saveGameData.Ywain;
            Data.troopOrder = saveGameData.troopOrder;
            Data.levelVisited = saveGameData.levelVisited;
            // Open a storage container.
            IAsyncResult result2 = device.BeginOpenContainer("Path of King Arthur", null, null);

            // Wait for the WaitHandle to become signaled.
            result2.AsyncWaitHandle.WaitOne();

            StorageContainer container = device.EndOpenContainer(result2);

            // Close the wait handle.
            result2.AsyncWaitHandle.Close();
            string filename ="";

            // Only King Uther gets a save named after the character; every other name goes to the
            // one Arthur file for that user.
            if (saveGameData.CharacterName == "King Uther")
            {
                filename = userID + "-" + saveGameData.CharacterName + ".sav";
            }
            else filename = userID + "-Arthur.sav";

            try
            {
                // Delete it (if I don't do this then the file actually gets bigger!)
                if (container.FileExists(filename))
                {
                    // The old file is removed first so the new XML never sits on top of a longer
                    // earlier file.
                    container.DeleteFile(filename);
                }

                // Create the file.
                using (Stream stream = container.CreateFile(filename))
                {
                    // Convert the object to XML data and put it in the stream
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                    serializer.Serialize(stream, saveGameData);
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                // Dispose the container, to commit changes.
                container.Dispose();
                container = null; 
            }
        }
        /// <summary>
        /// The file name comes from the caller, and this method writes the Data field, not the
        /// argument.
        /// </summary>
        public void SaveHighScores(SaveGameData saveGameData, string filename, StorageDevice device)
        {
            Data.MapX = saveGameData.MapX;
            Data.MapY = saveGameData.MapY;
            Data.CharacterName = saveGameData.CharacterName;
            Data.gold = saveGameData.gold;
            Data.playersArmyString = saveGameData.playersArmyString;
            Data.initialPosition = saveGameData.initialPosition;

            Data.angel = saveGameData.angel;
            Data.archer = saveGameData.archer;
            Data.Bors = saveGameData.Bors;
            Data.catapult = saveGameData.catapult;
            Data.cat = saveGameData.cat;
            Data.dog = saveGameData.dog;
            Data.druid = saveGameData.druid;
            Data.fairy = saveGameData.fairy;
            Data.fisherking = saveGameData.fisherking;
            Data.Galahad = saveGameData.Galahad;
            Data.Gawain = saveGameData.Gawain;
            Data.hornedhelmet = saveGameData.hornedhelmet;
            Data.Kay = saveGameData.Kay;
            Data.Lancelot = saveGameData.Lancelot;
            Data.Merlin = saveGameData.Merlin;
            Data.mountedknight = saveGameData.mountedknight;
            Data.nurse = saveGameData.nurse;
            Data.Percival = saveGameData.Percival;
            Data.princess = saveGameData.princess;
            Data.queen = saveGameData.queen;
            Data.soldier = saveGameData.soldier;
            Data.trainer = saveGameData.trainer;
            Data.warlock = saveGameData.warlock;
            Data.Ywain = saveGameData.Ywain;
            Data.troopOrder = saveGameData.troopOrder;
            Data.levelVisited = saveGameData.levelVisited;
            // Open a storage container.
            IAsyncResult result2 = device.BeginOpenContainer("Path of King Arthur", null, null);

            // Wait for the WaitHandle to become signaled.
            result2.AsyncWaitHandle.WaitOne();

            StorageContainer container = device.EndOpenContainer(result2);

            // Close the wait handle.
            result2.AsyncWaitHandle.Close();
            // Create empties an existing file, so a shorter new record leaves no old bytes after
            // the XML.
            Stream stream = container.OpenFile(filename, FileMode.Create);
            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
            serializer.Serialize(stream, Data);
            stream.Close();
            // Dispose the container, to commit changes.
            container.Dispose();
        }
        /// <summary>
        /// Attempts to load the data for this save from the storage container.  If this save
        /// has not been created, the returned data has its gold set to -1.
        /// </summary>
        public SaveGameData LoadGame(StorageDevice device, PlayerIndex playerIndex, string characterName, string userID)
        {
            IAsyncResult result;
            if (device == null)
            {
                result = StorageDevice.BeginShowSelector(playerIndex, null, null);
                device = StorageDevice.EndShowSelector(result);
            }

            // Open a storage container.
            IAsyncResult result2 = device.BeginOpenContainer("Path of King Arthur", null, null);

            // Wait for the WaitHandle to become signaled.
            result2.AsyncWaitHandle.WaitOne();

            StorageContainer container = device.EndOpenContainer(result2);

            // Close the wait handle.
            result2.AsyncWaitHandle.Close();
            string filename ="";

            if (characterName == "King Uther")
            {
                filename = userID + "-" + characterName + ".sav";
            }
            else filename = userID + "-Arthur.sav";

            // Check to see whether the save exists.
            if (!container.FileExists(filename))
            {
                // If not, dispose of the container and return
                container.Dispose();

                // gold of -1 is the signal to callers that no save exists.
                Data.gold = -1;
                return Data;
            }

            // Open the file.
            Stream stream = container.OpenFile(filename, FileMode.Open);
            SaveGameData data;
            try
            {
                // Read the data from the file.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                data = (SaveGameData)serializer.Deserialize(stream);
            }
            finally
            {
                // Close the file.
                stream.Close();

                // Dispose the container.
                container.Dispose();
            }
          
            return data;
        }

        public void DeleteGame(StorageDevice device, string charName, PlayerIndex playerIndex, string userID)
        {
            IAsyncResult result;
            if (device == null)
            {
                result = StorageDevice.BeginShowSelector(playerIndex, null, null);
                device = StorageDevice.EndShowSelector(result);
            }

            IAsyncResult result2 = device.BeginOpenContainer("Path of King Arthur", null, null);

            // Wait for the WaitHandle to become signaled.
            result2.AsyncWaitHandle.WaitOne();

            StorageContainer container = device.EndOpenContainer(result2);

            // Close the wait handle.
            result2.AsyncWaitHandle.Close();
            // Unlike SaveGame and LoadGame, the file name always uses charName as given, so it
            // only matches files saved under that exact name.
            string filename = userID + "-" + charName + ".sav";
            if (container.FileExists(filename))
            {
                container.DeleteFile(filename);
            }
            container.Dispose();
        }
        /// <summary>
        /// The file name is used exactly as given, with no user ID prefix added.
        /// </summary>
        public static bool CheckIfFileExists(StorageDevice device, string filename)
        {
            // Open a storage container.
            IAsyncResult result = device.BeginOpenContainer("Path of King Arthur", null, null);
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = device.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();
            if (!container.FileExists(filename))
            {
                // If not, dispose of the container and return
                container.Dispose();

                return false;
            }
            container.Dispose();
            return true;
        }
	}
}
