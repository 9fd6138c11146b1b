/*
 * Names the two games and declares shared callback delegates with zero to three parameters or a
 * return value.
 */
using UnityEngine;
using Manager;

public enum NameGame{
    Waifu,
    JumpSpace
}
public delegate void OneParamMethod<T>( T param);
public delegate void TwoParamMethod<A,B>(A a, B b);
public delegate void TriParamMethod<A,B,C>(A a, B b, C c);
public delegate void VoidMethod() ;
public delegate Return ReturnOneMethod<Return>();
