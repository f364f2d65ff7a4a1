/*
 * Adds to IWorldPerceptionView the factory for unit views, plus terrain queries for grid height
 * and road position.
 */
using CoreMath;
using JDRModel;
using EngineCore.Simulater;
using Proto;
using FastBuf;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
namespace TalnoTec.IXRANOWorld.States
{
    public partial interface IWorldPerceptionView
    {
        /// <summary>
        /// Builds a view from the account, unit info, position, scale, camp, control byte and unit
        /// index.
        /// </summary>
        Elements.IJDRUnitView CreateUnitView(long account, PUnitInfo unitInfo, GVector3 pos, float scale, byte camp, byte control_by, int uIndex);

        float GetGridHeight(GVector3 pos);

        /// <summary>
        /// Takes a zone, the current 2D position and a radius, and returns a 2D position.
        /// </summary>
        GVector2 CheckAtRoad(int zone, GVector2 posNow, float radius);
    }

}
