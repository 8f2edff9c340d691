/// <summary>
/// The spinner's animations: spinning, or stopping on prize 1 to 8 (the value is the prize's place in the spinner).
/// </summary>
public enum MLPSpinnerAnimType
{
	Spine = 0,
	Prize1 = 1,
	Prize2 = 2,
	Prize3 = 3,
	Prize4 = 4,
	Prize5 = 5,
	Prize6 = 6,
	Prize7 = 7,
	Prize8 = 8
}
