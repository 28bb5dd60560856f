/*
 * Pair and triple classes with public fields whose Equals and GetHashCode compare field by field
 * through the default equality comparers, so two instances with equal fields match as keys in hash
 * collections.
 */
using System.Collections.Generic;

/// <summary>
/// A pair compared by value.
/// </summary>
public class Tuple<T1, T2> {
	public T1 _1;
	public T2 _2;

	public Tuple(T1 first, T2 second) {
		_1 = first;
		_2 = second;
	}

	public override bool Equals(object obj) {
		Tuple<T1, T2> other = obj as Tuple<T1, T2>;
		// The as cast gives null for any other type, including a Tuple with other type arguments,
		// so Equals is false for it.
		return other != null && EqualityComparer<T1>.Default.Equals(_1, other._1) && EqualityComparer<T2>.Default.Equals(_2, other._2);
	}

	public override int GetHashCode() {
		// Multiplying by 31 before adding makes order matter, so (a, b) and (b, a) usually hash
		// differently; a null field hashes as 0 through the default comparer.
		return EqualityComparer<T1>.Default.GetHashCode(_1) * 31 + EqualityComparer<T2>.Default.GetHashCode(_2);
	}
}

/// <summary>
/// A triple compared by value.
/// </summary>
public class Triple<T1, T2, T3> {
	public T1 _1;
	public T2 _2;
	public T3 _3;

	public Triple(T1 first, T2 second, T3 third) {
		_1 = first;
		_2 = second;
		_3 = third;
	}

	public override bool Equals(object obj) {
		Triple<T1, T2, T3> other = obj as Triple<T1, T2, T3>;
		return other != null && EqualityComparer<T1>.Default.Equals(_1, other._1) && EqualityComparer<T2>.Default.Equals(_2, other._2) && EqualityComparer<T3>.Default.Equals(_3, other._3);
	}

	public override int GetHashCode() {
		// Folds the three hashes in order; with field hashes 1, 2 and 3 it gives (1 * 31 + 2) * 31
		// + 3 = 1026, and larger values wrap around in the default unchecked arithmetic.
		return (EqualityComparer<T1>.Default.GetHashCode(_1) * 31 + EqualityComparer<T2>.Default.GetHashCode(_2)) * 31 + EqualityComparer<T3>.Default.GetHashCode(_3);
	}
}
