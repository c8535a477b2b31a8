/*
 * Fixed value sets for user profile attributes: gender, marital status, education, connection
 * type, sexual orientation and ethnicity.
 */
namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other
    }

    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged
    }

    public enum UserEducation
    {
        /// <summary>
        /// Listed first, so other is value 0 and the default of an unset UserEducation.
        /// </summary>
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }

    public enum UserConnection
    {
        wifi,
        /// <summary>
        /// Enum names print as written, so ToString gives three_g, underscore included.
        /// </summary>
        three_g
    }

    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    }

    public enum UserEthnicity
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    }
}
