/*
 * Base for entity skills. A skill's levels come from a JSON array with one attribute object per
 * level, and on every level change the current object is passed to getAttributes in the subclass.
 * The hooks onAttack, onBulletArrived, onDamage, onDie and onStartExecute are called by the owning
 * entity and do nothing by default. Cooldown is shared state: onStartExecute accumulates time and
 * canActive compares it with _cooldownTime. Calling toSFSObject also clears the active flag
 * through onEndExecute.
 */
using System;
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;
namespace tdpvp.skill {
    public abstract class BaseSkill : ISkill {
        protected bool _enabled;
        protected int _level;
        protected int _maxLevel;
        protected string _description;
        protected SkillType _skillType;
        protected BaseBattle _extension;

        protected bool _isActived;
        protected float _cooldownTime;
        protected float _currentCoolDown;

        protected BaseEntity _baseEntity;

        /// <summary>
        /// A single Random instance shared by every skill; chance-based skills use it in canActive.
        /// </summary>
        private static System.Random random = new Random();
        public Random Random {
            get {
                return random;
            }
        }

        protected ISFSObject _attributes;
        public BaseSkill( BaseEntity container ) {
            _baseEntity = container;
            _enabled = false;
        }
        
        public virtual void onEnable() {
            //Thi Thon ghi de
		}

        public virtual void setExtension(BaseBattle extension) {
            _extension = extension;
        }

        /// <summary>
        /// Levels are stored zero-based: _maxLevel is the array length and level 0 is loaded first.
        /// A missing first entry falls back to an empty object, so getNewAttribute can still run.
        /// </summary>
        public virtual void setSkillType( SkillType skillType ) {
            _skillType = skillType;
            ISFSArray skillAttribute = SFSArray.NewFromJsonData( _skillType.attributes );
            _level = 0;
            _maxLevel = skillAttribute.Size();
            _description = skillType.description;
            _attributes = skillAttribute.GetSFSObject( _level );
            if( _attributes == null ) {
                _attributes = new SFSObject( );
            }
            getNewAttribute();
        }

        public virtual void setSkillType( string name, string localizeName, string attributes,string desc ) {
            SkillType skillType = new SkillType();
            // The brackets turn the given text into the level array, so a single attribute object
            // gives a single level.
            skillType.attributes = "[" + attributes + "]";
            skillType.name = name;
            skillType.localizeKeyName = localizeName;
            skillType.description = desc;
            setSkillType( skillType );
        }
        public virtual bool isActived() {
            return _isActived;
        }
        public virtual string getName() {
            return _skillType.name;
        }

        protected virtual bool canActive() {
            return _currentCoolDown >= _cooldownTime;
        }

        public virtual void init() {
            //Thi than ghi de
        }

        /**
         * is called in game loop. Update cooldown time, but not mark _isActived
         * */
        public virtual void onStartExecute( float delta ) {
            // Time stops accumulating once it reaches the cooldown. With cooldown 5 and steps of 2
            // the counter goes 2, 4, 6, so canActive turns true on the third step and stays true
            // until a skill resets the counter.
            if( _currentCoolDown < _cooldownTime ) {
                _currentCoolDown += delta;
            }
        }

        public virtual void onEndExecute() {
            _isActived = false;
        }

        public virtual bool onAttack( BaseEntity target ) {
            //Thi thon ghi de
            //skill can active, return true
            return false;
        }

        public virtual bool onBulletArrived( BaseEntity target, Vector2 bulletPosition ,string skill) {
            //Thi than ghi de
            //return true , hanh vi mac dinh se bi loai bo.
            return false;
        }

        public virtual int onDamage( BaseEntity attacker ,int damage ) {
            //Thi than ghi de
            //return damage - ( defense + skill(resistance)) return 0 if skill active
            return damage;
        }

        public virtual void onDie() {
            //Thi than ghi de
        }

        public virtual bool isIgnoreBasicDamage() {
            //Thi thon ghi de
            //return true if ignore basic damage
            return false;
        }

        public virtual ISFSObject toSFSObject() {
            ISFSObject obj = new SFSObject();
            obj.PutUtfString( "name" , _skillType.name);
            // Because the active flag is reset here, each serialization reports an activation only
            // once; skills that must stay active override onEndExecute.
            onEndExecute();
            return obj;
        }

        public virtual ISFSObject getBasicData() {
            ISFSObject obj = new SFSObject();
            obj.PutUtfString( "name" , _skillType.name);
            obj.PutInt("level", getLevel() );
            obj.PutInt("maxLevel", getMaxLevel());
            obj.PutInt("cost", getLevelUpCost());
            return obj;
        }

        public virtual ISFSObject getFullData() {
            ISFSObject data = getBasicData();
            data.PutUtfString( "lcName", _skillType.localizeKeyName );
            data.PutUtfString( "desc", getDescription());
            return data;
        }

        public virtual bool levelUp() {
            // With three levels, indices 0 to 2 are valid, so levelUp at index 2 returns false.
            // The JSON is parsed again on every level change.
            if (_level < _maxLevel - 1)
            {
                _level++;
                ISFSArray skillAttribute = SFSArray.NewFromJsonData(_skillType.attributes);
                _attributes = skillAttribute.GetSFSObject(_level);
                getNewAttribute();
                return true;
            }
            return false;
        }

        public virtual void setLevel(int level) {
            // Takes a 1-based level to match getLevel, so setLevel(3) loads index 2. A value of 0
            // or less, or the current level, is ignored.
            level--;
            if( _level == level || level < 0 ) {
                //same level or invalid level.
                return;
            }
            _level = level;
            ISFSArray skillAttribute = SFSArray.NewFromJsonData(_skillType.attributes);
            _attributes = skillAttribute.GetSFSObject(_level);
            getNewAttribute();
        }

        public virtual void getNewAttribute() {
            // An inactive key disables the skill without reading that level's attributes.
            // Otherwise the attributes are applied, and onEnable fires only when the skill goes
            // from disabled to enabled. Since the constructor starts disabled, this includes the
            // first enabled level.
            if( _attributes.ContainsKey( "inactive") ){
                _enabled = false;
            }else{
                getAttributes( _attributes );
                if( !_enabled){
                    onEnable();
                }
                _enabled = true;
            }
        }

        public virtual int getLevel() {
            return _level + 1;
        }

        public virtual int getMaxLevel() {
            return _maxLevel;
        }

        public virtual void setDescription( string desc ) {
            _description = desc;
        }

        public virtual string getDescription() {
            return _description;
        }

        /// <summary>
        /// The cost stored with the current level's attributes, or 0 when that key is absent.
        /// </summary>
        public virtual int getLevelUpCost() {
            if( _attributes.ContainsKey( "cost" ) ) {
                return _attributes.GetInt("cost");
            }
              return 0;
        }

        public virtual bool isEnabled() {
            return _enabled;
        }

        public virtual void getAttributes( ISFSObject obj ) {
            //Thi Than set cac thuoc tinh cu the tu obj ta duoc
        }
    }
}
