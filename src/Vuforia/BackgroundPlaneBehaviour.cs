/*
 * Concrete subclass of the abstract base that adds no members.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {

    }
}
