/*
 * Keeps one boolean flag per character and copies those flags to and from a Save.SaveGameData
 * record. LoadCharacterProgress writes this object's 24 listed flags into a save record, and
 * fromSavedData reads the same 24 back. After both calls, those flags match on both sides. A new
 * instance starts with only cat set to true.
 */
using System.Xml.Serialization;

namespace PathOfKingArthur
{
    /// <summary>
    /// Our Character Monitor class to save a list of completed characters
    /// </summary>
    public class CharacterProgress
    {
        /// <summary>
        /// Sets each listed flag explicitly, so a fresh record reads as cat true and all the others
        /// false, whatever the field initializers say.
        /// </summary>
        public CharacterProgress()
        {
            angel = false;
            archer = false;
            Bors = false;
            catapult = false;
            cat = true;
            dog = false;
            druid = false;
            fairy = false;
            fisherking = false;
            Galahad = false;
            Gawain = false;
            hornedhelmet = false;
            Kay = false;
            Lancelot = false;
            Merlin = false;
            mountedknight = false;
            nurse = false;
            Percival = false;
            princess = false;
            queen = false;
            soldier = false;
            trainer = false;
            warlock = false;
            Ywain = false;
        }
        /// <summary>
        /// Public bool fields, one per character, hold the state that the two copy methods move to
        /// and from the save record.
        /// </summary>
        public bool angel;
        public bool archer;
        public bool Bors;
        public bool catapult;
        public bool cat = true;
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
        public bool oldArthur;

        /// <summary>
        /// Despite its name, this copies out of this object into the given save record and hands
        /// that record back to the caller. It reads nothing from the record before overwriting it.
        /// </summary>
        public Save.SaveGameData LoadCharacterProgress(Save.SaveGameData saveGameData)
        {
            // Each line copies one flag under the same name. A flag added to the class needs a
            // matching line here and in fromSavedData to survive a save and reload.
            saveGameData.angel = this.angel;
            saveGameData.archer = this.archer;
            saveGameData.Bors = this.Bors;
            saveGameData.catapult = this.catapult;
            saveGameData.cat = this.cat;
            saveGameData.dog = this.dog;
            saveGameData.druid = this.druid;
            saveGameData.fairy = this.fairy;
            saveGameData.fisherking = this.fisherking;
            saveGameData.Galahad = this.Galahad;
            saveGameData.Gawain = this.Gawain;
            saveGameData.hornedhelmet = this.hornedhelmet;
            saveGameData.Kay = this.Kay;
            saveGameData.Lancelot = this.Lancelot;
            saveGameData.Merlin = this.Merlin;
            saveGameData.mountedknight = this.mountedknight;
            saveGameData.nurse = this.nurse;
            saveGameData.Percival = this.Percival;
            saveGameData.princess = this.princess;
            saveGameData.queen = this.queen;
            saveGameData.soldier = this.soldier;
            saveGameData.trainer = this.trainer;
            saveGameData.warlock = this.warlock;
            saveGameData.Ywain = this.Ywain;
            return saveGameData;
        }

        /// <summary>
        /// Does the reverse of LoadCharacterProgress and overwrites this object's flags with the
        /// saved values. Constructor defaults are replaced, so a save holding cat false turns cat
        /// off here even though a new instance starts with it on.
        /// </summary>
        public void fromSavedData(Save.SaveGameData saveGameData)
        {
            this.angel = saveGameData.angel;
            this.archer = saveGameData.archer;
            this.Bors = saveGameData.Bors;
            this.catapult = saveGameData.catapult;
            this.cat = saveGameData.cat;
            this.dog = saveGameData.dog;
            this.druid = saveGameData.druid;
            this.fairy = saveGameData.fairy;
            this.fisherking = saveGameData.fisherking;
            this.Galahad = saveGameData.Galahad;
            this.Gawain = saveGameData.Gawain;
            this.hornedhelmet = saveGameData.hornedhelmet;
            this.Kay = saveGameData.Kay;
            this.Lancelot = saveGameData.Lancelot;
            this.Merlin = saveGameData.Merlin;
            this.mountedknight = saveGameData.mountedknight;
            this.nurse = saveGameData.nurse;
            this.Percival = saveGameData.Percival;
            this.princess = saveGameData.princess;
            this.queen = saveGameData.queen;
            this.soldier = saveGameData.soldier;
            this.trainer = saveGameData.trainer;
            this.warlock = saveGameData.warlock;
            this.Ywain = saveGameData.Ywain;
        }
    }
   
}
