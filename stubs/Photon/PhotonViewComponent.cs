// Stand-in for PUN's PhotonView component and its Photon.MonoBehaviour base class. An RPC runs the
// [RPC] methods of that name on the view's GameObject: at once for All, on a later frame through the
// client's incoming queue for AllViaServer (the server echoes it back). Remote players send none.
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (parameters == null)
        {
            parameters = new object[0];
        }
        PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player);
        if (target == PhotonTargets.AllViaServer)
        {
            PhotonNetwork.Receive(PhotonNetwork.room, () => Execute(methodName, parameters, info));
        }
        else
        {
            Execute(methodName, parameters, info);
        }
    }

    private void Execute(string methodName, object[] parameters, PhotonMessageInfo info)
    {
        if (this == null)
        {
            return;
        }
        int called = 0;
        foreach (Component component in gameObject.Components())
        {
            if (!(component is UnityEngine.MonoBehaviour) || component == null)
            {
                continue;
            }
            foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name != methodName || !method.IsDefined(typeof(UnityEngine.RPC), true))
                {
                    continue;
                }
                ParameterInfo[] declared = method.GetParameters();
                object[] args = parameters;
                // Methods are matched by argument count only; PUN also checks each argument's type
                // against the method's parameters, so here a method whose count fits but whose
                // types do not is still invoked.
                if (declared.Length == parameters.Length + 1 && declared[declared.Length - 1].ParameterType == typeof(PhotonMessageInfo))
                {
                    args = new object[parameters.Length + 1];
                    parameters.CopyTo(args, 0);
                    args[parameters.Length] = info;
                }
                else if (declared.Length != parameters.Length)
                {
                    continue;
                }
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
                called++;
            }
        }
        if (called == 0)
        {
            Debug.Log("PhotonView on " + name + " has no [RPC] method " + methodName + " taking " + parameters.Length + " arguments");
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}
