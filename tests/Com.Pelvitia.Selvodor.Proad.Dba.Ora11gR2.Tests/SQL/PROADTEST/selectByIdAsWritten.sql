select name, '{0}' as raw from bind_item where id = :ID
