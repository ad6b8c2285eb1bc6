/*
 * Component with one public DoStart method whose body is empty.
 */
using UnityEngine;
using Data;
using Quanenex.UI;

namespace Quanenex
{
    public class EpicEventManager : BaseClass
    {
        public void DoStart()
        {
        }
    }
}
