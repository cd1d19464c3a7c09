/*
 * Forwards a new wave's delay and wave data to the client as a WAVE_INFOR message.
 */
namespace tdpvp.battle
{
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;
    using tdpvp.entity;
    using tdpvp.util;
    using tdpvp.util.events;

    public class EventNewWave : BaseInternalEventHandler
    {
        public EventNewWave(BaseBattle battle) : base(battle)
        {
        }

        public override void execute(Event eve)
        {            
            // DELAY must be a boxed float and WAVE_DATA an SFSArray; the direct casts throw
            // otherwise.
            float delay = (float)eve.getParams(EventCommandKey.DELAY);
            ISFSArray waveData = (SFSArray)eve.getParams(EventCommandKey.WAVE_DATA);
            ISFSObject responseData = new SFSObject();
            responseData.PutFloat("waveDelay", delay);            
            responseData.PutSFSArray("waveData", waveData);
            Sender.send(new SendData(Command.WAVE_INFOR, responseData));
        }
    }
}
