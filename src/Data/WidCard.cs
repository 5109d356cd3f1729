/*
 * Models a card record whose kind is chosen by a type id, and converts it to and from its binary
 * layout. Properties give typed views over raw byte and integer fields: some clamp values to
 * limits from Const, some pack two values into one field, and some pairs share a single field.
 * Read and Write walk the same sequence. Scenario, author, events and hold appear only when
 * Version is above 2, and makeVersion only at Version 5. The card's type id chooses the trailing
 * fields.
 */
namespace Compiler.Data {
    using System;
    using System.Collections.Generic;

    public class WidCard : FileIO
    {
        /// <summary>
        /// Type id that selects the trailing layout in Read and Write; only the constructors set
        /// it.
        /// </summary>
        byte widid;
        ImageData image = new ImageData();
        string name;
        /// <summary>
        /// Packs two values into one field: FileNumber is the remainder and Version the quotient of
        /// division by Const.VersionOffset.
        /// </summary>
        uint numberANDversion;
        string expression;
        uint proper_body;
        int proper_mind;
        byte voice;
        byte range;
        byte target;
        byte attribute;
        byte resist;
        int success;
        byte visual;
        List<EffectData> effectList = new List<EffectData>();
        int add_avoid;
        int add_resist;
        int add_armor;
        string wav1;
        string wav2;
        /// <summary>
        /// Always five entries; Read, Write and IsRecycle index 0 through 4.
        /// </summary>
        string[] keyCode = new string[5];
        byte rarityANDfix;

        string scenarioName;
        string author;
        List<EventData> eventList = new List<EventData>();
        byte hold;
        uint makeVersion;
        /// <summary>
        /// Shared by Level and ItemRemainUseCount, so setting one changes the other.
        /// </summary>
        uint levelORcount;
        byte hutai;
        /// <summary>
        /// Shared by SkillRemainUseCount and ItemInitialUseCount, so setting one changes the other.
        /// </summary>
        uint skilluseORinitcount;
        uint price;
        int possess_avoid;
        int possess_resist;
        int possess_armor;

        #region Card Property

        /// <summary>
        /// Casts the raw byte; there is no setter, so the id changes only through the constructors.
        /// </summary>
        public WidIDtype WidID { get { return (WidIDtype)widid; } }
        public ImageData Image
        {
            get { return image; }
            set { image = value; }
        }
        public string CardName
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Setting Version keeps FileNumber, and setting FileNumber keeps Version. Example: a
        /// stored 3 × VersionOffset + 12 reads as Version 3 and FileNumber 12, and setting Version
        /// to 5 then stores 5 × VersionOffset + 12. This holds only while FileNumber stays below
        /// VersionOffset.
        /// </summary>
        public uint Version
        {
            get { return numberANDversion / Const.VersionOffset; }
            set { numberANDversion
                    = this.FileNumber + value * Const.VersionOffset; }
        }
        public uint FileNumber
        {
            get { return numberANDversion % Const.VersionOffset; }
            set { numberANDversion
                    = value + this.Version * Const.VersionOffset; }
        }
        public string Expression
        {
            get { return expression; }
            set { expression = value; }
        }
        public 身体的要素 BodyFacter
        {
            get { return (身体的要素)proper_body; }
            set { proper_body = (uint)value; }
        }
        public 精神的要素 MindFacter
        {
            get { return (精神的要素)proper_mind; }
            set { proper_mind = (int)value; }
        }
        /// <summary>
        /// Any nonzero stored byte reads as true; the setter writes only 0 or 1.
        /// </summary>
        public bool NeedCast
        {
            get { return voice != 0; }
            set { voice = (byte)(value ? 1 : 0); }
        }
        public 効果範囲 Range
        {
            get { return (効果範囲)range; }
            set { range = (byte)value; }
        }
        public 効果目標 Target
        {
            get { return (効果目標)target; }
            set { target = (byte)value; }
        }
        public 効果属性 EffectAttribute
        {
            get { return (効果属性)attribute; }
            set { attribute = (byte)value; }
        }
        public 抵抗属性 ResistAttribute
        {
            get { return (抵抗属性)resist; }
            set { resist = (byte)value; }
        }
        /// <summary>
        /// Clamped to Const.MinSuccessRate..Const.MaxSuccessRate on set, so out-of-range input
        /// stores the nearer limit. Read assigns the field directly without clamping.
        /// </summary>
        public int SuccessRate
        {
            get { return success; }
            set
            {
                if (value < Const.MinSuccessRate)
                    success = Const.MinSuccessRate;
                else if (value > Const.MaxSuccessRate)
                    success = Const.MaxSuccessRate;
                else
                    success = value;
            }
        }
        public 視覚効果 VisualEffect
        {
            get { return (視覚効果)visual; }
            set { visual = (byte)value; }
        }
        public List<EffectData> Effects
        {
            get { return effectList; }
        }
        /// <summary>
        /// This and the five other modifier properties clamp to
        /// Const.MinModifyMount..Const.MaxModifyMount; for example, a value above the maximum
        /// stores the maximum.
        /// </summary>
        public int AvoidModifyUsing
        {
            get { return add_avoid; }
            set
            {
                if (value < Const.MinModifyMount)
                    add_avoid = Const.MinModifyMount;
                else if (value > Const.MaxModifyMount)
                    add_avoid = Const.MaxModifyMount;
                else
                    add_avoid = value;
            }
        }
        public int ResistModifyUsing
        {
            get { return add_resist; }
            set {
                if (value < Const.MinModifyMount)
                    add_resist = Const.MinModifyMount;
                else if (value > Const.MaxModifyMount)
                    add_resist = Const.MaxModifyMount;
                else
                    add_resist = value;
            }
        }
        public int ArmorModifyUsing
        {
            get { return add_armor; }
            set
            {
                if (value < Const.MinModifyMount)
                    add_armor = Const.MinModifyMount;
                else if (value > Const.MaxModifyMount)
                    add_armor = Const.MaxModifyMount;
                else
                    add_armor = value;
            }
        }
        public string SoundOnUsing
        {
            get { return wav1; }
            set { wav1 = value; }
        }
        public string SoundOnEffect
        {
            get { return wav2; }
            set { wav2 = value; }
        }
        public string[] KeyCode
        {
            get { return keyCode; }
        }
        /// <summary>
        /// Rarity and the fixed-possession mark share one byte: stored = rarity + (fixed ? 0 :
        /// CardFixMarkOffset). Example: rarity 2, not fixed, stores 2 + CardFixMarkOffset. That
        /// reads back as Rarity 2 from the remainder, and as FixPossession false because the
        /// quotient is 1. This needs rarity values below CardFixMarkOffset.
        /// </summary>
        public 希少度 Rarity
        {
            get { return (希少度)(rarityANDfix % Const.CardFixMarkOffset); }
            set { rarityANDfix = (byte)((byte)value
                    + (FixPossession ? 0 : Const.CardFixMarkOffset)); }
        }
        /// <summary>
        /// Each setter rebuilds the byte from the other property's current value, so setting one
        /// keeps the other.
        /// </summary>
        public bool FixPossession
        {
            get { return rarityANDfix / Const.CardFixMarkOffset == 0; }
            set { rarityANDfix = (byte)((byte)Rarity
                    + (value ? 0 : Const.CardFixMarkOffset)); }
        }
        public string ScenarioName
        {
            get { return scenarioName; }
            set { scenarioName = value; }
        }
        public string AuthorName
        {
            get { return author; }
            set { author = value; }
        }
        public List<EventData> Events
        {
            get { return eventList; }
        }
        public bool HoldCard
        {
            get { return hold != 0; }
            set { hold = (byte)(value ? 1 : 0); }
        }
        public uint Level
        {
            get { return levelORcount; }
            set { levelORcount = value; }
        }
        public uint ItemRemainUseCount
        {
            get { return levelORcount; }
            set { levelORcount = value; }
        }
        /// <summary>
        /// Inverted encoding: a stored 0 means true, so a card whose field was never read or set
        /// reports true.
        /// </summary>
        public bool HutaiBeast
        {
            get { return hutai == 0; }
            set { hutai = (byte)(value ? 0 : 1); }
        }
        public uint SkillRemainUseCount
        {
            get { return skilluseORinitcount; }
            set { skilluseORinitcount = value; }
        }
        public uint ItemInitialUseCount
        {
            get { return skilluseORinitcount; }
            set { skilluseORinitcount = value; }
        }
        /// <summary>
        /// Only an upper clamp to Const.ItemPriceMax; the uint type already rules out negative
        /// prices.
        /// </summary>
        public uint ItemPrice
        {
            get { return price; }
            set
            {
                if (value > Const.ItemPriceMax)
                    price = Const.ItemPriceMax;
                else
                    price = value;
            }
        }
        public int PossessModifyAvoid
        {
            get { return possess_avoid; }
            set
            {
                if (value < Const.MinModifyMount)
                    possess_avoid = Const.MinModifyMount;
                else if (value > Const.MaxModifyMount)
                    possess_avoid = Const.MaxModifyMount;
                else
                    possess_avoid = value;
            }
        }
        public int PossessModifyResist
        {
            get { return possess_resist; }
            set
            {
                if (value < Const.MinModifyMount)
                    possess_resist = Const.MinModifyMount;
                else if (value > Const.MaxModifyMount)
                    possess_resist = Const.MaxModifyMount;
                else
                    possess_resist = value;
            }
        }
        public int PossessModifyArmor
        {
            get { return possess_armor; }
            set
            {
                if (value < Const.MinModifyMount)
                    possess_armor = Const.MinModifyMount;
                else if (value > Const.MaxModifyMount)
                    possess_armor = Const.MaxModifyMount;
                else
                    possess_armor = value;
            }
        }

        /// <summary>
        /// Scans all five key codes for the fixed literal; a null entry simply does not match.
        /// </summary>
        public bool IsRecycle
        {
            get
            {
                for (int i = 0; i < 5; ++i)
                {
                    if (KeyCode[i] == "リサイクル")
                        return true;
                }

                return false;
            }
        }

        #endregion

        public WidCard() { }
        public WidCard(WidIDtype id) { widid = (byte)id; }
        /// <summary>
        /// Sets the type id before reading, so the type-dependent tail is parsed by the right
        /// branch; the path goes to FileIO's Read overload.
        /// </summary>
        public WidCard(WidIDtype id, string fullpath){
            widid = (byte)id;
            Read(fullpath);
        }

        /// <summary>
        /// Value fields are copied, but image, effectList, keyCode and eventList are assigned by
        /// reference. The new card therefore shares those objects with src, and changes through
        /// either card show in both.
        /// </summary>
        public WidCard(WidCard src)
        {
            this.widid = src.widid;
            this.image = src.image;
            this.name = src.name;
            this.numberANDversion = src.numberANDversion;
            this.expression = src.expression;
            this.proper_body = src.proper_body;
            this.proper_mind = src.proper_mind;
            this.voice = src.voice;
            this.range = src.range;
            this.target = src.target;
            this.attribute = src.attribute;
            this.resist = src.resist;
            this.success = src.success;
            this.visual = src.visual;
            this.effectList = src.effectList;
            this.add_avoid = src.add_avoid;
            this.add_resist = src.add_resist;
            this.add_armor = src.add_armor;
            this.wav1 = src.wav1;
            this.wav2 = src.wav2;
            this.keyCode = src.keyCode;
            this.rarityANDfix = src.rarityANDfix;
            this.scenarioName = src.scenarioName;
            this.author = src.author;
            this.eventList = src.eventList;
            this.hold = src.hold;
            this.makeVersion = src.makeVersion;
            this.levelORcount = src.levelORcount;
            this.skilluseORinitcount = src.skilluseORinitcount;
            this.hutai = src.hutai;
            this.price = src.price;
            this.possess_avoid = src.possess_avoid;
            this.possess_resist = src.possess_resist;
            this.possess_armor = src.possess_armor;
        }

        #region FileIO メンバ

        /// <summary>
        /// Reads fields in the same order Write emits them. The leading type byte is consumed, but
        /// widid keeps its value from construction, so a card must be built with its WidIDtype
        /// before Read.
        /// </summary>
        public override void Read(ShiftJisReader r)
        {
            byte id = r.ReadByte();
            image.Read(r);

            name = r.ReadString();
            numberANDversion = r.ReadUInt32();
            expression = r.ReadString();
            proper_body = r.ReadUInt32();
            proper_mind = r.ReadInt32();
            voice = r.ReadByte();
            range = r.ReadByte();
            target = r.ReadByte();
            attribute = r.ReadByte();
            resist = r.ReadByte();
            success = r.ReadInt32();
            visual = r.ReadByte();

            // A 32-bit count precedes the effects, which are appended to Effects.
            for (uint i = r.ReadUInt32(); i > 0; i--)
            {
                EffectData e = new EffectData();
                e.Read(r);
                Effects.Add(e);
            }

            add_avoid = r.ReadInt32();
            add_resist = r.ReadInt32();
            add_armor = r.ReadInt32();

            wav1 = r.ReadString();
            wav2 = r.ReadString();

            keyCode[0] = r.ReadString();
            keyCode[1] = r.ReadString();
            keyCode[2] = r.ReadString();
            keyCode[3] = r.ReadString();
            keyCode[4] = r.ReadString();

            rarityANDfix = r.ReadByte();

            // Version comes from numberANDversion, read just above, so these gates follow the
            // file's own version. A version above 2 adds scenario, author, events and hold, and
            // exactly 5 also adds makeVersion.
            if (Version > 2)
            {
                scenarioName = r.ReadString();
                author = r.ReadString();

                for (uint i = r.ReadUInt32(); i > 0; i--)
                {
                    // Card events are built with fire false, so each reads only its start
                    // contents, without system-fire numbers or key codes.
                    EventData ev = new EventData(false);
                    ev.Read(r);
                    eventList.Add(ev);
                }

                hold = r.ReadByte();
                if (Version == 5) makeVersion = r.ReadUInt32();
            }

            levelORcount = r.ReadUInt32();

            // The tail depends on the type id. Id 6 ends with the hutai byte, present only at
            // Version 5. Id 5 ends after skilluseORinitcount. Any other id continues with price
            // and the three possession modifiers.
            if (widid == 6)
            {
                if (Version == 5) hutai = r.ReadByte();
            }
            else
            {
                skilluseORinitcount = r.ReadUInt32();

                if (widid == 5) return;

                price = r.ReadUInt32();

                possess_avoid = r.ReadInt32();
                possess_resist = r.ReadInt32();
                possess_armor = r.ReadInt32();
            }
        }

        /// <summary>
        /// Must match Read field for field; widid is written first, into the byte Read consumes at
        /// the start.
        /// </summary>
        public override void Write(ShiftJisWriter w)
        {
            w.Write(widid);
            image.Write(w);

            w.Write(name);
            w.Write(numberANDversion);
            w.Write(expression);
            w.Write(proper_body);
            w.Write(proper_mind);
            w.Write(voice);
            w.Write(range);
            w.Write(target);
            w.Write(attribute);
            w.Write(resist);
            w.Write(success);
            w.Write(visual);

            // The count precedes the effects so Read's counting loop knows how many to read.
            w.Write(Effects.Count);
            foreach (EffectData e in Effects)
                e.Write(w);

            w.Write(add_avoid);
            w.Write(add_resist);
            w.Write(add_armor);

            w.Write(wav1);
            w.Write(wav2);
            
            w.Write(keyCode[0]);
            w.Write(keyCode[1]);
            w.Write(keyCode[2]);
            w.Write(keyCode[3]);
            w.Write(keyCode[4]);

            w.Write(rarityANDfix);

            // Same version gates as Read, so changing Version before Write changes which fields
            // are emitted.
            if (Version > 2)
            {
                w.Write(scenarioName);
                w.Write(author);

                w.Write(Events.Count);
                foreach (EventData ev in Events)
                    ev.Write(w);

                w.Write(hold);
                if (Version == 5) w.Write(makeVersion);
            }

            w.Write(levelORcount);

            // Same type-id tail as Read; for id 5 nothing follows skilluseORinitcount.
            if (widid == 6)
            {
                if (Version == 5) w.Write(hutai);
            }
            else
            {
                w.Write(skilluseORinitcount);

                if (widid == 5) return;

                w.Write(price);

                w.Write(possess_avoid);
                w.Write(possess_resist);
                w.Write(possess_armor);
            }
        }

        #endregion
    }
}
