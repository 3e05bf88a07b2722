/*
 * Concrete subclass of the abstract base that adds no members.
 */
using UnityEngine;

namespace Vuforia
{
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
    {

    }
}
