/*
 * Defines a tower that behaves like BaseTower when its owning player is attacking, and otherwise
 * keeps a small standing squad. For a defender, gameLoop runs the spawn timer only while fewer
 * than three enabled, living soldiers remain. spawnSolider then tops the squad up to
 * getLimitSolider, and solidersMoveToCampPoint spreads living soldiers over the paths of the camp
 * point's map group. Its bullets do nothing on hit.
 */
using System.Collections.Generic;
using tdpvp.manager.solider;
using tdpvp.util;
namespace tdpvp.entity.tower {
    public class WariorTower : BaseTower {
        public WariorTower() {
            _spawnTimeCounter = float.MaxValue;
        }
        /// <summary>
        /// Base defender squad size; BONUS_SOLIDERS stats may raise the real limit returned by
        /// getLimitSolider.
        /// </summary>
        private static int WARRIOR_DEFEND_SOLDIERS_SIZE = 3;
        public override void gameLoop(float delta) {
            base.gameLoop( delta );
            if( !_extension.getPlayer( playerId ).isAttackPlayer() && getAliveSolidersSize() < WARRIOR_DEFEND_SOLDIERS_SIZE ) {
                checkTimeToSpawnSolider( delta );
            }
        }
        public override int getLimitSolider() {
            if( _extension.getPlayer( playerId ).isAttackPlayer() ) {
                return base.getLimitSolider();
            }
            return ( int ) getRealStats( BonusStats.BONUS_SOLIDERS, WARRIOR_DEFEND_SOLDIERS_SIZE );
        }
        public override List<IEntity> spawnSolider(SoliderSpecification soliderSpec) {
            if( _extension.getPlayer( playerId ).isAttackPlayer() ) {
                return base.spawnSolider( soliderSpec );
            }
            int aliveSolderSize = getAliveSolidersSize();
            BaseSolider solider;
            List<IEntity> result = new List<IEntity>();
            // Counts up from the current living total, so with 1 alive and a limit of 3 it calls
            // createSolider twice. A null result still uses up its turn, so that slot stays empty
            // until the next spawn.
            for( ; aliveSolderSize < getLimitSolider(); aliveSolderSize++ ) {
                solider = _extension.getPlayer( playerId ).createSolider( soliderSpec, level );
                if( solider != null ) {
                    solider.setPosition( _position );
                    solider.setTower( this );
                    _soliders.Add( solider );
                    result.Add( solider );
                }
            }
            return result;
        }
        /// <summary>
        /// Dead or disabled soldiers stay in _soliders, so spawning and movement rely on this count
        /// rather than _soliders.Count.
        /// </summary>
        private int getAliveSolidersSize() {
            int count = 0;
            foreach( BaseSolider soldier in _soliders ) {
                if( soldier.isEnable() && !soldier.isDied() ) {
                    count++;
                }
            }
            return count;
        }
        protected override void bulletOnDamage( BaseEntity target, Vector2 bulletPosition) {
            //Nothing to do here
        }
        protected override void solidersMoveToCampPoint(object[] newSoliders) {
            if( _extension.getPlayer( playerId ).isAttackPlayer() ) {
                base.solidersMoveToCampPoint( newSoliders );
            } else {
                int campGroup = _extension.getMapInfo().findGroupIndex( _campPoint );
                List<Vector2[]> paths = _extension.getMapInfo().getListPaths( campGroup );
                int counter = 0;
                // Assigns living soldiers to the group's paths in turn: with two paths, three
                // soldiers go to paths 0, 1 and 0. Each moves to the point on its path nearest the
                // camp point. In this branch newSoliders is not read, and every living soldier is
                // moved.
                foreach( BaseSolider soliderEntity in _soliders ) {
                    if( soliderEntity.isEnable() && !soliderEntity.isDied() ) {
                        soliderEntity.move( Vector2.nearestPoint(paths[ counter ], _campPoint ) );
                        counter++;
                        if( counter >= paths.Count ) {
                            counter = 0;
                        }
                    }
                }
            }
        }
    }
}
